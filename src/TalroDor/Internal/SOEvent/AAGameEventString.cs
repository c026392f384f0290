/*
 * Event asset that hands a string to each listener, last registered first.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "New Game Event String", menuName = "AA/Create Event SO/Game Event String")]
    public class AAGameEventString : AAGameEvent<string>
    {
    }
}
