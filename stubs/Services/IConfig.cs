// Stand-in for the publisher SDK's analytics configuration, CyveBexSdk.Internal.CalroRex.Analytics.IConfig
// (the SDK is not available here): what the game's config class answers.
namespace CyveBexSdk.Internal.CalroRex.Analytics
{
    public interface IConfig
    {
        string[] EnabledEvents();
        int GetMaxNumberOfEventsPerFile();
        int GetSenderWaitIntervalSeconds();
        int SessionCount();
        int SessionIdRenewalIntervalInSeconds();
    }
}
