using TalraTia.Tech;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Holds the temporary event running, if any. Nothing in the game starts one: the event is the
    /// scene's setting, NONE by default. Instance is never null (SingletonMB makes a manager when
    /// the scene has none), as PlayerBase reads it unchecked.
    /// </summary>
    public class TemporaryEventsManager : SingletonMB<TemporaryEventsManager>
    {
        [SerializeField] private TemporaryEventType activeEvent = TemporaryEventType.NONE;

        public TemporaryEventType ActiveEvent
        {
            get { return activeEvent; }
        }

        public bool IsEventActif(TemporaryEventType type)
        {
            return type != TemporaryEventType.NONE && type == activeEvent;
        }
    }
}
