namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// Listener type for the event raised before the main scene reloads; Spawnable requires one.
    /// </summary>
    public class AAGameEventListener_OnMainSceneWillBeReloaded : AAGameEventListener
    {
    }
}
