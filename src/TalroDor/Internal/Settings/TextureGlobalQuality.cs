namespace TalroDor.Internal.Settings
{
    /// <summary>
    /// Texture limit for low-end devices.
    /// </summary>
    public enum TextureGlobalQuality
    {
        HALF_RESOLUTION
    }
}
