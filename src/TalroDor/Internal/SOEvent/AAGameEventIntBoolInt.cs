/*
 * Event asset passing an int, a bool and an int to its listeners, in that order.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "New Game Event IntBoolInt", menuName = "AA/Create Event SO/Game Event IntBoolInt")]
    public class AAGameEventIntBoolInt : AAGameEvent<int, bool, int>
    {
    }
}
