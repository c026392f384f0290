/*
 * Exposes four public methods for animation events to call. Each one invokes its own UnityEvent
 * wired in the inspector: one marks the animation as complete, and three mark haptic moments at
 * entry, idle and opening.
 */
namespace TalraTia.Tech.FreeChest
{
    using UnityEngine;
    using UnityEngine.Events;

    public class AnimationEventTrigger : MonoBehaviour
    {
        public UnityEvent animationCompleteEvent;

        public UnityEvent entryHapticEvent;

        public UnityEvent idleHapticEvent;
        
        public UnityEvent openHapticEvent;

        public void AnimationTriggered()
        {
            this.animationCompleteEvent.Invoke();
        }
        
        public void EntryHapticTriggered()
        {
            this.entryHapticEvent.Invoke();
        }
        
        public void IdleHapticTriggered()
        {
            this.idleHapticEvent.Invoke();
        }
        
        public void OpenHapticTriggered()
        {
            this.openHapticEvent.Invoke();
        }
    }
}
