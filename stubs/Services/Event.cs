// Stand-in for the publisher SDK's analytics event, CyveBexSdk.Internal.CalroRex.Analytics.Event (the
// SDK is not available here): Create makes the event from what the game passes and hands it to the
// callback at once.
using System;

namespace CyveBexSdk.Internal.CalroRex.Analytics
{
    /// <summary>Not a Unity API: its values (the properties) are read by tests.</summary>
    public class Event
    {
        public string Name { get; private set; }
        public string Identifier { get; private set; }
        public int SegmentationId { get; private set; }
        public int AbTestId { get; private set; }
        public int AbTestCohortId { get; private set; }
        public int AbTestVersionId { get; private set; }
        public string CustomDataJson { get; private set; }
        public int SessionIdRenewalIntervalInSeconds { get; private set; }
        public int SessionCount { get; private set; }
        public string Type { get; private set; }

        public static void Create(string name, string identifier, int segmentationId, int abTestId, int abTestCohortId,
            int abTestVersionId, string customDataJson, int sessionIdRenewalIntervalInSeconds, int sessionCount, string type,
            Action<Event> callback)
        {
            var e = new Event
            {
                Name = name,
                Identifier = identifier,
                SegmentationId = segmentationId,
                AbTestId = abTestId,
                AbTestCohortId = abTestCohortId,
                AbTestVersionId = abTestVersionId,
                CustomDataJson = customDataJson,
                SessionIdRenewalIntervalInSeconds = sessionIdRenewalIntervalInSeconds,
                SessionCount = sessionCount,
                Type = type
            };
            callback?.Invoke(e);
        }

        public override string ToString()
        {
            return Name + " (" + Type + ") " + (CustomDataJson ?? "null");
        }
    }
}
