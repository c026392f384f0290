/*
 * Event asset that hands a float to each listener, last registered first.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "New Game Event Float", menuName = "AA/Create Event SO/Game Event Float")]
    public class AAGameEventFloat : AAGameEvent<float>
    {
    }
}
