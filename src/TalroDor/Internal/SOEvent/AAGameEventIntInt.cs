/*
 * Event asset that hands two ints to its listeners when raised.
 */
using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "New Game Event IntInt", menuName = "AA/Create Event SO/Game Event IntInt")]
    public class AAGameEventIntInt : AAGameEvent<int, int>
    {
    }
}
