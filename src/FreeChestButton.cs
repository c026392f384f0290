/*
 * Controls a free-chest button with a cooldown saved in PlayerPrefs, and the button's visibility
 * through a CanvasGroup. Awake loads the last opening time, OnEnable checks it against
 * HoursToReset, and DisplayChest rewrites it before showing the rewarded video named FreeChest.
 */
using System;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using UnityEngine;
using TalraTia.Tech.RVModules;

public class FreeChestButton : MonoBehaviour
{
    public float HoursToReset = 4;
    [SerializeField] GlobalBool gameHasStarted;
    const string LAST_OPEN_TIME = "FreeChest_Last_Open_Time";
    public CanvasGroup canvasGroup;
    public GameObject buttonDock;

    DateTime _lastOpenedTime;

    void Awake()
    {
        // The time is stored as DateTime.ToBinary text. A missing or unparsable value falls back
        // to MinValue, so the chest is available at once.
        if (long.TryParse(PlayerPrefs.GetString(LAST_OPEN_TIME, ""), out var result))
        {
            _lastOpenedTime = DateTime.FromBinary(result);
        }
        else
        {
            _lastOpenedTime = DateTime.MinValue;
        }
    }

    void OnEnable()
    {
        // Without the meta A/B test, the whole object disables itself.
        if (!ABTestHandler.instance.testingMeta)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Example: opened 3 hours ago with HoursToReset 4 gives 3 < 4, so the dock stays
            // hidden.
            if ((DateTime.Now - _lastOpenedTime).TotalHours < HoursToReset)
            {
                buttonDock.SetActive(false);
            }
            else
            {
                buttonDock.SetActive(true);
            }
        }
    }

    public void DisplayChest()
    {
        // The time is saved before the video is requested, so the cooldown starts even if the
        // video is not watched.
        PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());
        _lastOpenedTime = DateTime.Now;
        buttonDock.SetActive(false);
        RVWrapper.Instance.Show("FreeChest");
    }

    public void ShowButton()
    {
        // If the shared flag is already set, the button is hidden and the flag cleared instead, so
        // calls alternate between showing and hiding.
        if (gameHasStarted.value)
        {
            HideButton();
            return;
        }
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        gameHasStarted.Set(true);
    }

    public void HideButton()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        gameHasStarted.Set(false);
    }
}
