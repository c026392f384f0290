/*
 * Event asset that hands an int to its listeners when raised.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "New Game Event Int", menuName = "AA/Create Event SO/Game Event Int")]
    public class AAGameEventInt : AAGameEvent<int>
    {
    }
}
