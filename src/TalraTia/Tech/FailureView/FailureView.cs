namespace TalraTia.Tech.FailureView
{
    /// <summary>
    /// The screen telling that something failed. Show comes from View and takes the path of the
    /// code that opened it.
    /// </summary>
    public class FailureView : View<FailureView>
    {
    }
}
