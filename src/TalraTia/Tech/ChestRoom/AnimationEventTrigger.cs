namespace TalraTia.Tech.ChestRoom
{
    using UnityEngine;
    using UnityEngine.Events;
    
    /// <summary>
    /// Enables using animation events to call unity events in inspector.
    /// </summary>
    public class AnimationEventTrigger : MonoBehaviour
    {
        public UnityEvent triggeredEvent;

        /// <summary>
        /// This name must match the function name on the clip's animation event.
        /// </summary>
        public void AnimationTriggered()
        {
            this.triggeredEvent.Invoke();
        }
    }
}
