namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Spline is written Spline.Spline because Spline is also a namespace seen from here.
    /// </summary>
    public class AAGameEventListenerSplineBool : AAGameEventListener<Spline.Spline, bool, AAGameEventSplineBool, UnityEventSplineBool>
    {
    }
}
