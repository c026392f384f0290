// Stand-in for AdManagerAndriod, the game's bridge to the Android ad network (the network and its
// native code are not available here): a shown video plays to its end and reports success on the
// next frame through adsReward (AdVideoName set, AdSucceed raised); an interstitial is recorded;
// onExit quits the game.
using System.Collections.Generic;
using UnityEngine;

public static class AdManagerAndriod
{
    static bool videoWatched = true;
    static int interstitials;
    static readonly List<string> videos = new List<string>();

    static AdManagerAndriod()
    {
        EngineLoop.onReset += () =>
        {
            videoWatched = true;
            interstitials = 0;
            videos.Clear();
        };
    }

    public static void onShowVedioAds(string videoName)
    {
        videos.Add(videoName);
        Debug.Log("[AdManagerAndriod] onShowVedioAds " + videoName + (videoWatched ? "" : ": closed before the end"));
        if (videoWatched)
            adsReward.instence.VideoWatched(videoName);
    }

    public static void showIns()
    {
        interstitials++;
        Debug.Log("[AdManagerAndriod] showIns");
    }

    public static void onExit()
    {
        Debug.Log("[AdManagerAndriod] onExit");
        Application.Quit();
    }

    /// <summary>Not a Unity API: for tests only; whether the next videos play to their end (true on each launch).</summary>
    public static void SetVideoWatchedForTests(bool watched)
    {
        videoWatched = watched;
    }

    /// <summary>Not a Unity API: the names of the videos shown.</summary>
    public static IReadOnlyList<string> VideosShown { get { return videos; } }

    /// <summary>Not a Unity API: how many interstitials were shown.</summary>
    public static int InterstitialsShown { get { return interstitials; } }
}
