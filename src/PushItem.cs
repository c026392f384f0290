/*
 * Displays a promotional item whose icon can be a video played through a VideoPlayer onto a
 * RawImage. Start creates the local cache folders and calls OnClick. A once-per-second HeatBeat
 * counts time while the item is visible and, after loopTime beats, reloads the video through Loop.
 * OnClick hides bindObj by scaling it to zero, and Update restores it once the video is prepared,
 * loaded and visible. Downloaded files are cached under persistentDataPath, named by the hash of
 * their URL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Networking;
using System;
using System.Collections;
using Obdatec;
using System.IO;

public class PushItem : MonoBehaviour
{
    /// <summary>
    /// Object whose scale shows or hides the item; its starting scale is saved in Awake.
    /// </summary>
    public GameObject bindObj;
    private VideoPlayer videoPlayer;
    private RawImage rawImage;

    private XYXItem xyxItem;
    private int cLoopTime = 0;
    private bool isVideo = false;

    public string pushKey = "adlist";

    /// <summary>
    /// Negative means no item chosen; HandleClick runs only when it is zero or more.
    /// </summary>
    private int dataIndex = -1;
    private Vector3 showScaleV3 = Vector3.one;
    /// <summary>
    /// Heartbeats, one per second, before Loop runs.
    /// </summary>
    [SerializeField] private int loopTime = 15;

    private bool isVisible = true;
    private bool isLoaded = true;

    public string videoCachePath
    {
        get { return Application.persistentDataPath + "/VideoCache/"; }
    }

    public string imageCachePath
    {
        get { return Application.persistentDataPath + "/ImageCache/"; }
    }


    void Awake()
    {
        showScaleV3 = bindObj.transform.localScale;
    }

    private void Start()
    {
        videoPlayer = GetComponent<VideoPlayer>();
        rawImage = GetComponent<RawImage>();


        if (!Directory.Exists(videoCachePath))
        {
            Directory.CreateDirectory(videoCachePath);
        }

        if (!Directory.Exists(imageCachePath))
        {
            Directory.CreateDirectory(imageCachePath);
        }

        OnClick();
        
        // Called by name, so renaming HeatBeat stops the timer.
        InvokeRepeating("HeatBeat",1,1);
    }

    bool IsVideoLink(string url)
    {
        // Only the end of the text is checked: a link ending in .mp4 counts, but one with a query
        // string after it doesn't.
        if (url.EndsWith("mp4"))
        {
            return true;
        }

        return false;
    }

    delegate void HandleFinishDownload(WWW www);

    IEnumerator DownLoad(string url, HandleFinishDownload finishFun)
    {
        WWW www = new WWW(url);
        yield return www;
        // A null callback and a download error both go to the log branch; the WWW is disposed
        // either way.
        if (finishFun != null && www.error == null)
        {
            finishFun(www);
        }
        else
        {
            Debug.Log("www error  =>   " + www.error);
        }

        www.Dispose();
    }


    string SaveImageCache(string url, byte[] data)
    {
        // File names must match the ones OnClick builds from the same URL hash, or cached files
        // won't be found.
        string localPath = imageCachePath + url.GetHashCode() + ".png";
        File.WriteAllBytes(localPath, data);
        return localPath;
    }

    string SaveVideoCache(string url, byte[] data)
    {
        string localPath = videoCachePath + url.GetHashCode() + ".mp4";
        File.WriteAllBytes(localPath, data);
        return localPath;
    }

    public void OnClick()
    {
        OnClick(true);
    }

    public void OnClick(bool isHandleClick)
    {
        cLoopTime = 0;
        if (dataIndex >= 0)
        {
            if (isHandleClick)
            {
                HandleClick();
            }
        }

        // The item stays hidden until Update sees a prepared video; without a cached file isLoaded
        // stays false and it remains hidden.
        bindObj.transform.localScale = Vector3.zero;

        isLoaded = false;
        isVideo = xyxItem != null && IsVideoLink(xyxItem.icon);


        if (isVideo)
        {
            // Same naming scheme as SaveVideoCache.
            string localPath = videoCachePath + (xyxItem.icon).GetHashCode() + ".mp4";
            if (System.IO.File.Exists(localPath))
            {
                Debug.Log("PushItem OnClick : " + localPath);
                videoPlayer.enabled = true;
                videoPlayer.url = localPath;
                isLoaded = true;
            }
        }
    }

    void HandleClick()
    {
        Debug.Log("handleClick : " + dataIndex);
    }


    void Update()
    {
        // The texture is copied every frame while the player runs, so the RawImage follows the
        // video.
        if (videoPlayer.enabled && videoPlayer.texture != null)
        {
            if (videoPlayer.isPrepared && isVisible && isLoaded)
            {
                SetVisible(true);
            }

            rawImage.texture = videoPlayer.texture;
        }
    }

    private void OnDestroy()
    {
    }

    void OnApplicationQuit()
    {
        dataIndex = -1;
    }

    void HeatBeat()
    {
        if (isVisible)
        {            
            // The counter advances only while visible, and OnClick resets it.
            cLoopTime++;
            if (cLoopTime >= loopTime)
            {
                Loop();
            }            
        }
    }

    void Loop()
    {
        if (isVideo)
        {            
            if (isVisible)
            {
                // Passing false skips HandleClick, so automatic reloads don't run it.
                OnClick(false);
            }
        }
    }

    public void SetVisible(bool isVisible)
    {
        this.isVisible = isVisible;
        if (isVisible)
        {
            bindObj.transform.localScale = showScaleV3;
        }
        else
        {
            bindObj.transform.localScale = Vector3.zero;
        }
    }
}
