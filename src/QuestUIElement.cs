/*
 * Shows one quest row and passes its button presses to QuestsManager. Refresh must run before any
 * button press, because it stores the index that Claim and Skip use. It shows the claim dock when
 * the quest is complete. Otherwise it shows the skip dock, but only if a rewarded video is
 * available. It also sizes the progress bar and fills in the texts. After a claim or a successful
 * skip, the whole QuestsView is refreshed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TalroDor.Internal.Localization;
using TalroDor.DrawClimber;

public class QuestUIElement : MonoBehaviour
{
    public Text Desc;
    public Text RewardQuantity;
    public RectTransform ProgressFiller;
    public RectTransform ProgressParent;
    public GameObject DefaultDock;
    public GameObject ClaimDock;

    private int _index;

    public void Refresh(int index, QuestState state)
    {
        _index = index;

        bool isReady = state.IsCompleted;

        DefaultDock.SetActive(!isReady && CyveBex.IsRewardedVideoAvailable("pass_mfzs"));
        ClaimDock.SetActive(isReady);

        // The ratio is capped at 1. Progress 2 of objective 5 gives 0.4 of the parent width, and 7
        // of 5 gives the full width.
        float fillerX = Mathf.Min(1, state.Progress / state.Data.ObjectiveParameter) * ProgressParent.sizeDelta.x;
        ProgressFiller.sizeDelta = new Vector2(fillerX, ProgressFiller.sizeDelta.y);

        string text = AALocalizationManager.Translate(state.Data.LongText);
        // An objective of 1 uses the translated text as it is. Otherwise the objective replaces
        // the format placeholder.
        if(state.Data.ObjectiveParameter == 1)
        {
            Desc.text = text;
        }
        else
        {
            Desc.text = string.Format(text, state.Data.ObjectiveParameter);
        }

        RewardQuantity.text = QuestsManager.Instance.QuestRealPrice(state.Data).ToString();
    }

    public void OnClaimClicked()
    {
        QuestsManager.Instance.Claim(_index);
        QuestsView.Instance.Refresh();
    }

    public void OnSkipClicked()
    {
        // Old listeners are removed so that earlier skip callbacks do not pile up. When AdSucceed
        // fires, a CyveBex rewarded video is shown if one is available, and its result goes to
        // OnRVDone.
        adsReward.instence.AdSucceed.RemoveAllListeners();
        AdManagerAndriod.onShowVedioAds(adsReward.instence.AdVideoName);
        adsReward.instence.AdSucceed.AddListener(delegate
        {
            if (CyveBex.IsRewardedVideoAvailable("pass_mfzs"))
            {
                CyveBex.ShowRewardedVideo(OnRVDone, "pass_mfzs");
            }
        });

    }

    private void OnRVDone(bool success)
    {
        // Only a watched video tracks the event and skips the quest.
        if (success)
        {

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["source"] = "QuestSkip";
            CyveBex.TrackCustomEvent("RV_Watched", parameters);


            QuestsManager.Instance.Skip(_index);
            QuestsView.Instance.Refresh();
        }
    }
}
