/*
 * Slows the game to half speed once the player enters this trigger. It restores normal speed when
 * drawing stops, then switches itself and the listed behaviours off.
 */
using TalroDor.DrawClimber;
using UnityEngine;

namespace TalroDor.Internal
{
    public class PanneauInGame : MonoBehaviour
    {
        public Collider collider;
        bool isEntered;

        public MonoBehaviour[] toDisableWhenStopSlowDown;

        private void OnTriggerEnter(Collider other)
        {
            print("other = " + other.name);
            
            if (other.GetComponentInParent<PlayerBase>().GetIsPlayer())
            {
                isEntered = true;
                // Turning the trigger off means the slow-down can start only once.
                collider.enabled = false;
                StartSlowDown();
            }
        }

        public void OnStopDrawing()
        {
            StopSlowDown();
        }

        public void StartSlowDown()
        {
            Time.timeScale = 0.5f;
        }

        public void StopSlowDown()
        {
            // If the player never entered, stopping drawing leaves the time scale alone.
            if (isEntered)
            {
                Time.timeScale = 1;
                foreach (var behaviour in toDisableWhenStopSlowDown)
                {
                    behaviour.enabled = false;
                }
                enabled = false;
            }
            
        }
        
    }
}
