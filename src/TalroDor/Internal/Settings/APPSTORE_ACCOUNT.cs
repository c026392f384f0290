namespace TalroDor.Internal.Settings
{
    /// <summary>
    /// App store account the build is published under.
    /// </summary>
    public enum APPSTORE_ACCOUNT
    {
        DALMEVAN
    }
}
