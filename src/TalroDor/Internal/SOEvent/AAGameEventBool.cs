/*
 * Event asset that hands a bool to its listeners when raised.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "New Game Event Bool", menuName = "AA/Create Event SO/Game Event Bool")]
    public class AAGameEventBool : AAGameEvent<bool>
    {
    }
}
