/*
 * Switches off each listed object in Start, and order -5 runs that before the Start of
 * default-order scripts.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [DefaultExecutionOrder(-5)]
    public class GameObjectsToDesactivateAtStart : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] toDesactivate;
        void Start()
        {
            foreach (GameObject item in toDesactivate)
            {
                item.gameObject.SetActive(false);
            }
        }
    }
}
