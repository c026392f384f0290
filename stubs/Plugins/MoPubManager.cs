// Stand-in for MoPubManager (the MoPub ads SDK's event hub, not available here): its event is never
// raised, since no ad network loads anything here.
using System;
using UnityEngine;

public static class MoPubManager
{
#pragma warning disable CS0414 // never raised: nothing loads here
    public static event Action<string> OnRewardedVideoLoadedEvent;
#pragma warning restore CS0414

    static MoPubManager()
    {
        EngineLoop.onReset += () => OnRewardedVideoLoadedEvent = null;
    }
}
