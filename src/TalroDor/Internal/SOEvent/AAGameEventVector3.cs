/*
 * Event asset that hands a Vector3 to each listener, last registered first.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "New Game Event Vector3", menuName = "AA/Create Event SO/Game Event Vector3")]
    public class AAGameEventVector3 : AAGameEvent<Vector3>
    {
    }
}
