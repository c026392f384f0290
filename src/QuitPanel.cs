/*
 * Quit confirmation that freezes game time while shown; Yes saves preferences before exiting, and
 * No hides it.
 */
using UnityEngine;
using TalraTia.Tech;

public class QuitPanel : MonoBehaviour
{
    public static QuitPanel Instance;

    void Start()
    {
        Instance = this;
    }

    void OnEnable()
    {
        Time.timeScale = 0;
    }

    /// <summary>
    /// Disabling restores normal time, so hiding the panel through NoButton resumes the game.
    /// </summary>
    void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void YesButton(GameObject btn)
    {
        YuansRect.Instance.CloseYansAd();
        BinaryPrefs.ForceSave();
        PlayerPrefs.Save();

        AdManagerAndriod.onExit();
    }

    public void NoButton(GameObject btn)
    {
        gameObject.SetActive(false);
        YuansRect.Instance.CloseYansAd();
    }
}
