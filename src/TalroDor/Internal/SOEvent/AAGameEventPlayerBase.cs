/*
 * Event asset handing a PlayerBase to its listeners, the most recently registered one first.
 */
using TalroDor.DrawClimber;
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "New Game Event PlayerBase", menuName = "AA/Create Event SO/Game Event PlayerBase")]
    public class AAGameEventPlayerBase : AAGameEvent<PlayerBase>
    {
    }
}
