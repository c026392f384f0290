// Stand-in for the publisher SDK's analytics tracker, CyveBexSdk.Internal.CalroRex.Analytics.Tracker
// (the SDK is not available here): events are recorded and printed, never sent.
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace CyveBexSdk.Internal.CalroRex.Analytics
{
    public class Tracker
    {
        static Tracker instance;

        IConfig config;
        readonly List<Event> events = new List<Event>();

        static Tracker()
        {
            EngineLoop.onReset += () => instance = null;
        }

        public static Tracker Instance
        {
            get
            {
                if (instance == null) instance = new Tracker();
                return instance;
            }
        }

        public void Init(IConfig config)
        {
            this.config = config;
        }

        public Task TrackEvent(Event e)
        {
            events.Add(e);
            Debug.Log("[Tracker] " + e);
            return Task.CompletedTask;
        }

        /// <summary>Not a Unity API: whether Init has given the tracker its config.</summary>
        public bool IsInitialized { get { return config != null; } }

        /// <summary>Not a Unity API: the events tracked in this launch.</summary>
        public IReadOnlyList<Event> Events { get { return events; } }
    }
}
