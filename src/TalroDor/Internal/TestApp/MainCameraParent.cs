namespace TalroDor.Internal.TestApp
{
    /// <summary>
    /// Holder of the game's main camera; the creative test app scales it to zoom. It keeps the
    /// empty game-event hooks of IMainCameraParent.
    /// </summary>
    public class MainCameraParent : IMainCameraParent
    {
    }
}
