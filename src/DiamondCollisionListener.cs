/*
 * Forwards trigger entries to the linked diamond container.
 */
using UnityEngine;

public class DiamondCollisionListener : MonoBehaviour
{

    public DiamondContainer diamondContainer;

    void OnTriggerEnter(Collider other)
    {
        diamondContainer.DOOnTriggerEnter(other);
    }
}
