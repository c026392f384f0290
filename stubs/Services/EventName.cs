// Stand-in for the publisher SDK's analytics event names, CyveBexSdk.Internal.CalroRex.Analytics.EventName
// (the SDK is not available here). The game names none of its values; it sends its events by name.
namespace CyveBexSdk.Internal.CalroRex.Analytics
{
    public enum EventName
    {
    }
}
