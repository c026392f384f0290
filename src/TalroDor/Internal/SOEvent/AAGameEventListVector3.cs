/*
 * Event asset handing a list of Vector3 to its listeners; all of them receive the same list
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "New Game Event ListVector3", menuName = "AA/Create Event SO/Game Event ListVector3")]
    public class AAGameEventListVector3 : AAGameEvent<List<Vector3>>
    {
    }
}
