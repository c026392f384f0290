/*
 * Keeps a single registered instance and, on every physics step, raises a bool event that carries
 * whether the game has started.
 */
using UnityEngine;
using TalroDor.Internal.SOEvent;

namespace TalroDor.Internal
{
    public class FixedUpdateManager : MonoBehaviour
    {
        public static FixedUpdateManager instance;
        
        [SerializeField] AAGameEventBool OnFixedUpdate = null;
        [SerializeField] GlobalBool gameIsStarted;

        bool isAwake = false;
        
        void Awake()
        {
            // isAwake is always false on a freshly created component, so any later copy destroys
            // its own GameObject while a live instance is registered.
            if(instance != null && !isAwake)
            {
                Destroy(this.gameObject);
                return;
            }

            instance = this;
            isAwake = true;

            // Each instance that becomes the registered one resets the shared started flag, so
            // FixedUpdate raises false until something sets it.
            gameIsStarted.value = false;
        }

        void FixedUpdate()
        {
            OnFixedUpdate.Raise(gameIsStarted.value);
        }
    }
}
