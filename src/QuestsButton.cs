/*
 * Shows or hides the quests entry button by toggling its canvas and raycaster, not its GameObject.
 * Visibility depends on the QUESTS A/B flag, on whether QuestsManager exists and on whether the
 * game has started. Awake and OnEnable hide the button when the flag is not initialized, is off,
 * or the manager is missing. ShowButton also sets the notification badge when a quest can be
 * claimed. DisplayQuests opens the quest view, clears the badge and invokes the cross-promo push
 * event with false.
 */
using UnityEngine;
using UnityEngine.UI;
using CyveBexSdk.Internal.CrossPromo;
using TalroDor.DrawClimber;

public class QuestsButton : MonoBehaviour
{
    [SerializeField] private TalroDor.Internal.GlobalBool gameHasStarted;
    public GameObject Notification;
    [SerializeField] private Canvas canvas;
    [SerializeField] private GraphicRaycaster graphicRaycaster;

    public void DOEnableCanvas()
    {
        canvas.enabled = true;
        graphicRaycaster.enabled = true;
    }

    private void Awake()
    {
        Notification.SetActive(false);

        if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS || !QuestsManager.Instance)
        {
            HideButton();
            return;
        }

        if (ABTestHandler.isInit && !ABTestHandler.instance.QUESTS)
        {
            Destroy(gameObject);
        }

    }

    private void OnEnable()
    {
        if (!ABTestHandler.isInit || !ABTestHandler.instance.QUESTS || !QuestsManager.Instance)
        {
            HideButton();
            return;
        }

        if (ABTestHandler.isInit && !ABTestHandler.instance.QUESTS)
        {
            Destroy(gameObject);
        }
    }


    public void DisplayQuests()
    {
        CyveBex.TrackCustomEvent("OpenQuests");
        Notification.SetActive(false);
        QuestsView.Instance.Open();
        ResizeCrossPromo.PushItemEvent?.Invoke(false);
    }

    public void ShowButton()
    {
        // Once the game has started, the button stays hidden whatever the flag says.
        if (gameHasStarted.value)
        {
            HideButton();
            return;
        }


        if (!ABTestHandler.instance.QUESTS)
        {
            HideButton();
            return;
        }

        if (!QuestsManager.Instance)
        {
            HideButton();
            return;
        }

        // The badge reflects whether any running quest has reached its objective.
        Notification.SetActive(QuestsManager.Instance.HasQuestToClaim());
        canvas.enabled = true;
        graphicRaycaster.enabled = true;
    }

    public void HideButton()
    {
        canvas.enabled = false;
        graphicRaycaster.enabled = false;
    }

    /// <summary>
    /// When the A/B test finishes with quests off, the whole object is deactivated.
    /// </summary>
    public void OnABTesstInitialized()
    {
        if (!ABTestHandler.instance.QUESTS)
        {
            gameObject.SetActive(false);
        }
    }

}
