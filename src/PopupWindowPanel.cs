/*
 * Shows a popup offering a random uncollected skin in return for a rewarded ad. The first Show
 * call only loads the panel from Resources and continues through CloseCallBack. Later calls fill
 * it through SetData if the level and GetShowBool allow. Every path that shows nothing invokes
 * CloseCallBack so the caller can go on. Accepting the ad chains OnClickPlayAd into
 * ADManager.OpenAd, and CallBack collects the skin and closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Internal.Settings;
using UnityEngine.Events;
using TalraTia.Tool.Shop;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using Obdatec;
using Wb.Extend;

public class PopupWindowPanel : MonoBehaviour
{
    public static PopupWindowPanel Instance;
    /// <summary>
    /// Invoked whenever the popup closes or decides not to show; the caller's continuation.
    /// </summary>
    public static Action CloseCallBack;

    public GameObject mGO;
    public Toggle mPlayAdToggle;
    public GameObject mWindow;
    public GameObject mAdButton;
    public GameObject mCloseButton;
    public Image mIcon;
    
    [SerializeField] private SubCategoryData mRVSkinData;

    private Skin currentSkin;

    private List<Skin> skins=new List<Skin>();

    /// <summary>
    /// Counter read by GetShowBool; a value of 0 or above 3 allows showing and resets it to 0.
    /// </summary>
    public static int ShowNum ;
    void Start ()
    {
        // Keeps the single loaded panel alive across scene loads so Instance stays valid.
        DontDestroyOnLoad(gameObject);
    }

    public static void Show()
    {
        if (!Instance)
        {
            // The first call creates the panel without displaying a skin offer.
            Instance = (Instantiate(Resources.Load("PopupWindowCanvas")) as GameObject).GetComponent<PopupWindowPanel>();
            CloseCallBack?.Invoke();
            ShowNum = 0;
        }
        else
        {
            // The offer is skipped before level 3 even when GetShowBool allows it.
            if (!Instance.GetShowBool()|| SOSingleton<CurrentLevel>.instance.currentLevel<3)
            {
                CloseCallBack?.Invoke();
            }
            else
            {
                Instance.SetData();
            }
        }
    }

    
    /// <summary>
    /// Closes at once if the ad is not ready, or if no enabled, uncollected skin is left to offer.
    /// </summary>
    private void SetData()
    {
        if (!ADManager.Instance.IsAdReady("skin_mfzs"))
        {
            CloseCallBack?.Invoke();
            return;
        }
        skins.Clear();
   
            // Only SubCategorySkinData carries skins; any other data type leaves the list empty
            // and the popup closes.
            switch (mRVSkinData)
            {
                case SubCategorySkinData skinData:
                    // FindAll returns a new list, which replaces the one cleared above.
                    skins = skinData.skins.FindAll(x => !x.IsCollected &&  x.enabled);
                    break;
                
            }

            if (skins.Count != 0)
            {
                int indx = UnityEngine.Random.Range(0, skins.Count);
                
                currentSkin = skins[indx];
    
                mIcon.sprite = currentSkin.icon;
                // The preference is written as 1 before being read back, so the toggle starts on
                // at each showing.
                PlayerPrefs.SetInt("IsPlayAd", 1);
                mPlayAdToggle.isOn = PlayerPrefs.GetInt("IsPlayAd",0) == 1 ;
                // Removing before adding keeps a single listener even when SetData runs many
                // times.
                mPlayAdToggle.onValueChanged.RemoveListener(OnClickToggle);
                mPlayAdToggle.onValueChanged.AddListener(OnClickToggle);
                
                mWindow.SetActive(true);
                // The close button is hidden now and turned back on by a GlobalTaskQueue task
                // after a delay of 1f.
                mCloseButton.SetActive(false);
                mAdButton.GetComponent<Button>().interactable=true;
                GlobalTaskQueue.AddTask(new GlobalTaskQueue.DelegateTask(()=>mCloseButton.SetActive(true)), 1f);
            }
            else
            {
                CloseCallBack?.Invoke();
            }
    }

    void Update ()
    {
    }
    
    
    public void OnClickCloseButton()
    {
        mWindow.SetActive(false);
        CloseCallBack?.Invoke();
    }

    public void OnClickToggle(bool isOn)
    {
        PlayerPrefs.SetInt("IsPlayAd", isOn?1:0);
        // The ad button is usable only while the toggle is on.
        mAdButton.GetComponent<Button>().interactable =isOn;
    }
    
    public void OnClickPlayAd()
    {
        // Clearing listeners first stops handlers from earlier showings firing on this ad success.
        adsReward.instence.AdSucceed.RemoveAllListeners();
        AdManagerAndriod.onShowVedioAds(adsReward.instence.AdVideoName);
        adsReward.instence.AdSucceed.AddListener(() =>
        {
            mAdButton.GetComponent<Button>().interactable = false;
            // The ad button stays disabled during OpenAd and is re-enabled in CallBack whatever
            // the result.
            ADManager.Instance.OpenAd("skin_mfzs",CallBack);
            
        });
        

    }


    private  void CallBack(bool isTrue)
    {
        mAdButton.GetComponent<Button>().interactable = true;
        if (isTrue)
        {
            // Other skins are marked unused before the won skin is collected and flagged as used.
            SkinManager.Instance.RestIsUsed();
            SkinManager.Instance.CollectSkin(currentSkin);
            currentSkin.IsUsed = true;
            
            OnClickCloseButton();
        }

    }

    private bool GetShowBool()
    {
        bool isShow = false;
            
            if (ShowNum>3 || ShowNum==0)
            {
                ShowNum = 0;
                isShow=true;
            }

       // One-time override: the first time level 3 is reached, a PlayerPrefs flag is set and
       // showing is allowed regardless of ShowNum.
       if ( SOSingleton<CurrentLevel>.instance.currentLevel==3 && PlayerPrefs.GetInt("CurrentLevel.instance.currentLevel==3",0)==0)
        {
            PlayerPrefs.SetInt("CurrentLevel.instance.currentLevel==3",1);
            ShowNum = 0;
            isShow=true;
        }

        return isShow;

    }

}
