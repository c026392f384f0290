/*
 * Adds icon switching to the base temporary-event handling: the gold icon shows only for gold
 * bonus events, the speed icon only for speed bonus events, and any other type hides both.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class PlayButtonTemporaryEventsHandler : TemporaryEventHandler
    {
        public GameObject GoldIcon;
        public GameObject SpeedIcon;

        protected override void OnEventTriggered(TemporaryEventType type, bool firstShow)
        {
            base.OnEventTriggered(type, firstShow);

            GoldIcon.SetActive(type == TemporaryEventType.GOLD_BONUS);
            SpeedIcon.SetActive(type == TemporaryEventType.SPEED_BONUS);
        }
    }
}
