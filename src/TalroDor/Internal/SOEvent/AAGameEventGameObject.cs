/*
 * Event asset that hands a GameObject to its listeners when raised.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "New Game Event GameObject", menuName = "AA/Create Event SO/Game Event GameObject")]
    public class AAGameEventGameObject : AAGameEvent<GameObject>
    {
    }
}
