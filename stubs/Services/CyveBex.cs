// Stand-in for the publisher SDK's facade CyveBex (the SDK is not available here): plain answers.
// Rewarded videos (unless a test says otherwise) and interstitials are available and report watched, cross-promo calls,
// the cohort and the analytics calls are recorded and printed. Billing answers unpaid: premium is
// false and a purchase or restore grants nothing; only a test's own call may make the player premium.
// The store tells its subscribers at once that it is ready; a purchase calls them back only when paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CyveBex
{
    static bool premium;
    static bool videoWatched = true;
    static bool videoAvailable = true;
    static string cohort;
    static bool crossPromoVisible;
    static int gamesStarted;
    static readonly List<Action<bool>> videoLoadedHandlers = new List<Action<bool>>();
    static readonly List<Action<string>> purchaseCompleteHandlers = new List<Action<string>>();
    static readonly List<string> rewardedVideos = new List<string>();
    static readonly List<string> interstitials = new List<string>();
    static readonly List<string> crossPromoCalls = new List<string>();
    static readonly List<string> purchases = new List<string>();
    static readonly List<(string name, Dictionary<string, object> parameters)> customEvents = new List<(string, Dictionary<string, object>)>();
    static readonly List<(bool levelComplete, float score)> gamesFinished = new List<(bool, float)>();

    static CyveBex()
    {
        EngineLoop.onReset += Reset;
    }

    static void Reset()
    {
        premium = false;
        videoWatched = true;
        videoAvailable = true;
        cohort = null;
        crossPromoVisible = false;
        gamesStarted = 0;
        videoLoadedHandlers.Clear();
        purchaseCompleteHandlers.Clear();
        rewardedVideos.Clear();
        interstitials.Clear();
        crossPromoCalls.Clear();
        purchases.Clear();
        customEvents.Clear();
        gamesFinished.Clear();
    }

    static void Print(string text)
    {
        Debug.Log("[CyveBex] " + text);
    }

    // ---- rewarded videos and interstitials ----

    public static bool IsRewardedVideoAvailable(string placement = "")
    {
        return videoAvailable;
    }

    /// <summary>Plays the video and calls back at once: true when watched (always, unless a test says otherwise).</summary>
    public static void ShowRewardedVideo(Action<bool> callback, string placement)
    {
        rewardedVideos.Add(placement);
        Print("ShowRewardedVideo " + placement + (videoWatched ? " watched" : " not watched"));
        callback?.Invoke(videoWatched);
    }

    /// <summary>Keeps the handler; while a video is loaded, it is told so at once.</summary>
    public static void SubscribeOnRewardedVideoLoaded(Action<bool> handler)
    {
        if (handler == null) return;
        videoLoadedHandlers.Add(handler);
        if (videoAvailable) handler(true);
    }

    public static void UnSubscribeOnRewardedVideoLoaded(Action<bool> handler)
    {
        videoLoadedHandlers.Remove(handler);
    }

    public static bool IsInterstitialAvailable()
    {
        return true;
    }

    /// <summary>Plays the interstitial and calls back at once when it closes.</summary>
    public static void ShowInterstitial(Action callback, bool ignoreConditions, string tag)
    {
        interstitials.Add(tag);
        Print("ShowInterstitial " + tag);
        callback?.Invoke();
    }

    // ---- cross-promo ----

    public static void ShowCrossPromo(string placement, Action onShown)
    {
        crossPromoVisible = true;
        crossPromoCalls.Add("Show");
        Print("ShowCrossPromo");
        onShown?.Invoke();
    }

    public static void HideCrossPromo()
    {
        crossPromoVisible = false;
        crossPromoCalls.Add("Hide");
        Print("HideCrossPromo");
    }

    // ---- billing ----

    public static bool IsPremium()
    {
        return premium;
    }

    /// <summary>The store is ready at once, so the handler is told so at once.</summary>
    public static void SubscribeOnStoreInitialized(Action handler)
    {
        handler?.Invoke();
    }

    /// <summary>Keeps the handler, called back with the product id of a paid purchase.</summary>
    public static void SubscribeOnPurchaseComplete(Action<string> handler)
    {
        if (handler != null) purchaseCompleteHandlers.Add(handler);
    }

    /// <summary>The store answers unpaid: nothing is granted and no purchase callback follows, unless a test made the player premium (paid).</summary>
    public static void Purchase(string productId)
    {
        purchases.Add(productId);
        if (!premium)
        {
            Print("Purchase " + productId + ": not paid, nothing granted");
            return;
        }
        Print("Purchase " + productId + ": paid");
        foreach (var handler in purchaseCompleteHandlers.ToArray()) handler(productId);
    }

    public static void RestorePurchases()
    {
        purchases.Add("restore");
        Print("RestorePurchases: nothing to restore");
    }

    // ---- cohort and analytics ----

    public static string GetPlayerCohort()
    {
        return cohort;
    }

    public static void SetPlayerCohort(string value)
    {
        cohort = value;
    }

    public static void TrackCustomEvent(string eventName, Dictionary<string, object> eventProperties = null)
    {
        var copy = eventProperties == null ? null : new Dictionary<string, object>(eventProperties);
        customEvents.Add((eventName, copy));
        string text = copy == null ? "" : " {" + string.Join(", ", copy.Select(p => p.Key + ": " + p.Value)) + "}";
        Print("TrackCustomEvent " + eventName + text);
    }

    public static void OnGameStarted()
    {
        gamesStarted++;
        Print("OnGameStarted");
    }

    public static void OnGameFinished(bool levelComplete, float score)
    {
        gamesFinished.Add((levelComplete, score));
        Print("OnGameFinished " + levelComplete + " " + score);
    }

    // ---- for tests ----

    /// <summary>Not a Unity API: for tests only; makes the player premium or not (the store never does). Nothing in the game or the start calls it.</summary>
    public static void SetPremiumForTests(bool value)
    {
        premium = value;
    }

    /// <summary>Not a Unity API: for tests only; whether the next rewarded videos report watched (true on each launch).</summary>
    public static void SetRewardedVideoWatchedForTests(bool watched)
    {
        videoWatched = watched;
    }

    /// <summary>
    /// Not a Unity API: for tests only; no rewarded video is loaded (false) until one finishes
    /// loading (true), which the kept handlers are told (available on each launch).
    /// </summary>
    public static void SetRewardedVideoAvailableForTests(bool available)
    {
        videoAvailable = available;
        if (available)
            foreach (var handler in videoLoadedHandlers.ToArray()) handler(true);
    }

    /// <summary>Not a Unity API: the placements of the rewarded videos shown.</summary>
    public static IReadOnlyList<string> RewardedVideosShown { get { return rewardedVideos; } }

    /// <summary>Not a Unity API: the handlers kept by SubscribeOnRewardedVideoLoaded.</summary>
    public static int RewardedVideoLoadedSubscriberCount { get { return videoLoadedHandlers.Count; } }

    /// <summary>Not a Unity API: the tags of the interstitials shown.</summary>
    public static IReadOnlyList<string> InterstitialsShown { get { return interstitials; } }

    /// <summary>Not a Unity API: "Show" and "Hide", in the order of the cross-promo calls.</summary>
    public static IReadOnlyList<string> CrossPromoCalls { get { return crossPromoCalls; } }

    /// <summary>Not a Unity API: whether the cross-promo was last shown rather than hidden.</summary>
    public static bool CrossPromoVisible { get { return crossPromoVisible; } }

    /// <summary>Not a Unity API: the product ids asked for, "restore" for a restore.</summary>
    public static IReadOnlyList<string> PurchaseRequests { get { return purchases; } }

    /// <summary>Not a Unity API: the custom events tracked, with a copy of their parameters.</summary>
    public static IReadOnlyList<(string name, Dictionary<string, object> parameters)> CustomEvents { get { return customEvents; } }

    /// <summary>Not a Unity API: how many games were reported started.</summary>
    public static int GamesStarted { get { return gamesStarted; } }

    /// <summary>Not a Unity API: the games reported finished.</summary>
    public static IReadOnlyList<(bool levelComplete, float score)> GamesFinished { get { return gamesFinished; } }
}
