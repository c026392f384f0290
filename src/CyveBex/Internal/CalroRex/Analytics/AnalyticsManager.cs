/*
 * Turns game events into calls to an event tracker, stamping each with an identifier and the
 * segmentation and test ids given once at start-up. Init stores those ids and the config, then
 * passes the config on to the tracker; until it runs, events are dropped with a warning. The three
 * TrackEvent overloads take an event enum or a name, with either a dictionary of custom data or
 * ready-made JSON. All of them meet in InternalTrackEvent, which hands everything to Event.Create
 * along with a callback that forwards the built event to the tracker.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace CyveBexSdk.Internal.CalroRex.Analytics
{
    public class AnalyticsManager
    {
        private static AnalyticsManager _instance;

        public static AnalyticsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AnalyticsManager();
                }

                return _instance;
            }
        }

        private string _cyveBexIdentifier;
        private int _segmentationId;
        private int _abTestId;
        private int _abTestCohortId;
        private int _abTestVersionId;
        private IConfig _dalmevanAnalyticsConfig;
        private static bool _isInitialized;

        public void Init(IConfig config,
            string cyveBexIdentifier, int segmentationId, int abTestId, int abTestCohortId, int abTestVersionId)
        {
            // Only the first call takes effect, so later calls with other ids or another config
            // are ignored and the first values stay.
            if (_isInitialized)
                return;
            _isInitialized = true;

            _cyveBexIdentifier = cyveBexIdentifier;
            _segmentationId = segmentationId;
            _abTestId = abTestId;
            _abTestCohortId = abTestCohortId;
            _abTestVersionId = abTestVersionId;
            _dalmevanAnalyticsConfig = config;

            Tracker.Instance.Init(config);
        }

        public void TrackEvent(EventName eventName, Dictionary<string, object> eventCustomData, string eventType = null)
        {
            TrackEvent(eventName.ToString(), eventCustomData, eventType);
        }

        public void TrackEvent(string eventName, Dictionary<string, object> eventCustomData, string eventType = null)
        {
            // Null custom data leaves json null, so the event goes out with no custom payload,
            // while an empty dictionary gives "{}".
            string json = null;
            if (eventCustomData != null)
            {
                bool asBoolean;
                decimal asNumeric;

                var jsonValuesList = eventCustomData.Select(d =>
                {
                    const string format = "\"{0}\":{1}";
                    // Each value is tried as a boolean, then as a number written the invariant way
                    // (decimal, so long ids keep every digit), and only otherwise quoted as a
                    // string, so the string "true" is sent as true and both 3 and "3" are sent as 3.
                    var v = bool.TryParse(d.Value.ToString(), out asBoolean)
                        ? asBoolean.ToString().ToLower()
                        : (decimal.TryParse(Convert.ToString(d.Value, CultureInfo.InvariantCulture),
                            NumberStyles.Float, CultureInfo.InvariantCulture, out asNumeric)
                            ? asNumeric.ToString(CultureInfo.InvariantCulture)
                            : $"\"{d.Value}\"");
                    // Example: {"level": 3, "won": "True", "mode": "hard"} becomes
                    // {"level":3,"won":true,"mode":"hard"}, with keys written exactly as given.
                    return string.Format(format, d.Key, v);
                });

                json = "{" + string.Join(",", jsonValuesList) + "}";
            }

            InternalTrackEvent(eventName, json, eventType);
        }

        public void TrackEvent(EventName eventName, string eventCustomJsonData = null, string eventType = null)
        {
            InternalTrackEvent(eventName.ToString(), eventCustomJsonData, eventType);
        }

        private void InternalTrackEvent(string eventName, string eventCustomJsonData, string eventType)
        {
            if (_dalmevanAnalyticsConfig == null)
            {
                Debug.LogWarning("Event couldn't be sent because of DalmevanAnalyticsConfig being null");
                return;
            }

            // The session renewal interval and session count are read from the config on every
            // event rather than stored at Init.
            Event.Create(eventName, _cyveBexIdentifier, _segmentationId, _abTestId, _abTestCohortId,
                _abTestVersionId, eventCustomJsonData, _dalmevanAnalyticsConfig.SessionIdRenewalIntervalInSeconds(),
                _dalmevanAnalyticsConfig.SessionCount(), eventType, async e => { await Tracker.Instance.TrackEvent(e); });
        }
    }
}
