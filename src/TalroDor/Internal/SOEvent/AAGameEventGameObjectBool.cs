/*
 * Event asset that hands a GameObject and a bool to its listeners.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "New Game Event GameObjectBool", menuName = "AA/Create Event SO/Game Event GameObjectBool")]
    public class AAGameEventGameObjectBool : AAGameEvent<GameObject, bool>
    {
    }
}
