using UnityEngine;
using UnityEngine.Audio;

namespace TalroDor.Internal
{
    /// <summary>
    /// An execution order of -5 runs this Start before scripts with the default order of zero.
    /// </summary>
    [DefaultExecutionOrder(-5)]
    public class GameObjectsToActivateAtStart : MonoBehaviour
    {
        [SerializeField] private GameObject[] toActivate;
        void Start()
        {
            // Each listed object is switched on once at start; an empty array does nothing.
            foreach (GameObject item in toActivate)
            {
                item.gameObject.SetActive(true);
            }
        }
    }
}
