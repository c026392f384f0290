using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Spline is written Spline.Spline because Spline is also a namespace seen from here.
    /// </summary>
    [CreateAssetMenu(fileName = "New Game Event SplineBool", menuName = "AA/Create Event SO/Game Event SplineBool")]
    public class AAGameEventSplineBool : AAGameEvent<Spline.Spline, bool>
    {
    }
}
