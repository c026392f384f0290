/*
 * Shows a timed in-game reward button. The last click time persists in PlayerPrefs, and the inner
 * button comes back on enable only once the configured number of hours has passed. The whole
 * object is switched off when the A/B test flag is not set, or when ShowButton is called after the
 * game has started.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.UI;
using System;
using TalroDor.Internal;
using TalraTia.Tech;
using TalraTia.Tech.RVModules;

public class ButtonWOF : MonoBehaviour
{
    [SerializeField] private GlobalBool gameHasStarted;
    const string SaveTimeWOF = "WOF_LAST_TIME";
    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private Button m_Button;
    [SerializeField] private int m_IGButtonIndex;
    [SerializeField] private float m_HoursDelay;
    /// <summary>
    /// Set to MinValue when nothing valid is saved, so the first hours check passes.
    /// </summary>
    private DateTime _lastOpenedTime;
    void Awake()
    {
        long temp;
        if (!Int64.TryParse(PlayerPrefs.GetString(SaveTimeWOF, ""), out temp))
            _lastOpenedTime = DateTime.MinValue;
        else
            _lastOpenedTime = DateTime.FromBinary(temp);
    }
    void OnEnable()
    {
        if (!ABTestHandler.instance.testingMeta)
        {
            gameObject.SetActive(false);
            return;
        }
        // Example: with a 4-hour delay, a click made 3.5 hours ago keeps the button hidden.
        if ((DateTime.Now - _lastOpenedTime).TotalHours < m_HoursDelay)
        {
            m_Button.gameObject.SetActive(false);
            return;
        }
        m_Button.gameObject.SetActive(true);
    }

    public void ShowButton()
    {
        if(gameHasStarted.value)
        {
            HideButton();
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public void HideButton()
    {
        gameObject.SetActive(false);
    }

    public void OnClick()
    {
        RVWrapper.Instance.ShowFromIGButton(m_IGButtonIndex);
        PlayerPrefs.SetString(SaveTimeWOF, DateTime.Now.ToBinary().ToString());
        _lastOpenedTime = DateTime.Now;
        m_Button.gameObject.SetActive(false);
    }
}
