using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Base of the badges that show the running temporary event. Each time it is enabled it is told
    /// the event (NONE when there is none), firstShow being true only the first time.
    /// </summary>
    public abstract class TemporaryEventHandler : MonoBehaviour
    {
        private bool _shown;

        protected virtual void OnEnable()
        {
            OnEventTriggered(TemporaryEventsManager.Instance.ActiveEvent, !_shown);
            _shown = true;
        }

        protected virtual void OnEventTriggered(TemporaryEventType type, bool firstShow)
        {
        }
    }
}
