/*
 * Keeps one instance alive, resets the game-started flag on wake and raises the bool update event
 * with that flag every frame. Any second copy destroys itself.
 */
using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.Internal
{
    public class UpdateManager : MonoBehaviour
    {
        public static UpdateManager instance;

        [SerializeField] AAGameEventBool OnUpdate;
        [SerializeField] GlobalBool gameIsStarted;
        bool isAwake = false;

        void Awake()
        {
            if (instance != null && !isAwake)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;

            isAwake = true;

            gameIsStarted.value = false;
        }

        void Update()
        {
            OnUpdate.Raise(gameIsStarted.value);
        }

    }
}
