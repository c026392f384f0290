namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Stars panel of the in-game overlay, shown and hidden through its CanvasGroup; the bonus level
    /// hides it.
    /// </summary>
    public class StarsPanel : UIElement
    {
    }
}
