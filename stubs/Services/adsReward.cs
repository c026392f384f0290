// Stand-in for adsReward, the object the Android ad network reports to (the network and its native
// code are not available here): AdSucceed is raised, with AdVideoName set, on the frame after a
// video is shown, since the game adds its listener right after asking for the video; DaoJiShi1
// counts the 120 s skin cooldown in real (unscaled) time from StartDaoJiShi1, and is 0 when idle.
using System;
using UnityEngine;
using UnityEngine.Events;

public class adsReward : MonoBehaviour
{
    const float Cooldown = 120f;

    static adsReward current;

    public UnityEvent AdSucceed = new UnityEvent();
    public string AdVideoName = "";
    [NonSerialized] string watchedVideo;
    [NonSerialized] float cooldownStart = -1f;

    /// <summary>The object, made on first use on a GameObject kept across scenes.</summary>
    public static adsReward instence
    {
        get
        {
            if (current == null)
            {
                current = FindObjectOfType<adsReward>();
                if (current == null)
                {
                    var go = new GameObject("adsReward");
                    DontDestroyOnLoad(go);
                    current = go.AddComponent<adsReward>();
                }
            }
            return current;
        }
    }

    /// <summary>Seconds since StartDaoJiShi1, up to 120; 0 when no cooldown runs.</summary>
    public float DaoJiShi1
    {
        get
        {
            if (cooldownStart < 0f) return 0f;
            float elapsed = Time.unscaledTime - cooldownStart;
            if (elapsed < Cooldown) return elapsed;
            cooldownStart = -1f;
            return 0f;
        }
    }

    /// <summary>The frame it starts in counts, as a count made in Update would, so the cooldown shows at once.</summary>
    public void StartDaoJiShi1()
    {
        cooldownStart = Time.unscaledTime - EngineLoop.frameTime;
    }

    /// <summary>Called by AdManagerAndriod when a video has played to its end.</summary>
    internal void VideoWatched(string videoName)
    {
        watchedVideo = videoName;
    }

    void Update()
    {
        if (watchedVideo == null) return;
        AdVideoName = watchedVideo;
        watchedVideo = null;
        AdSucceed.Invoke();
    }
}
