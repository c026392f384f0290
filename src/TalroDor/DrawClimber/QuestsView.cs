/*
 * Displays the quest list and the progress of the global quest, using data read from
 * QuestsManager. Open builds the UI rows and progress toggles on its first call only, then calls
 * Refresh and shows the view. Refresh copies the current save into those rows, so it needs Open to
 * have run at least once. ClaimGlobalReward hands the claim to the manager and redraws. ShowReward
 * plays the coin animation and credits the currency after a delay.
 */
using System.Collections.Generic;
using TalroDor.Internal.Localization;
using TalroDor.Internal.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CyveBexSdk.Internal.CrossPromo;
using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalroDor.DrawClimber
{
    /// <inheritdoc />
    public class QuestsView : View<QuestsView>
    {
        public RectTransform QuestsParent;
        public Text GlobalQuestDesc;
        public Text GlobalQuestReward;
        public GameObject GlobalQuestDefaultDock;
        public GameObject GlobalQuestClaimDock;
        public QuestUIElement QuestUIElementPrefab;
        public Sprite UndoneSprite;
        public Sprite DoneSprite;
        public Image DefaultGlobalQuestToggle;
        public RectTransform GlobalQuestToggleParent;
        public RectTransform CoinParent;
        public RectTransform CoinDestination;

        private List<QuestUIElement> _UIElements;
        private List<Image> _globalQuestElements;
        void Start()
        {
            m_Group.gameObject.SetActive(true);
        }

        /// <summary>
        /// Open the quests view.
        /// </summary>
        public void Open()
        {
            QuestsSave save = QuestsManager.Instance.CurrentSave;
            QuestsConfig config = QuestsManager.Instance.Config;

            string desc = AALocalizationManager.Translate(config.GlobalQuestText);
            // The translated text is used as a format string, with the required global quest count
            // as argument 0.
            GlobalQuestDesc.text = string.Format(desc, config.GlobalQuestQuantity);
            GlobalQuestReward.text = QuestsManager.Instance.GlobalQuestRealPrice().ToString();
            
            // The rows and toggles are built only on the first Open. Their counts come from the
            // quest count and the global quantity at that moment, and later calls reuse them.
            if (_UIElements == null)
            {
                _UIElements = new List<QuestUIElement>();
                for (int i = 0; i < save.CurrentQuests.Count; i++)
                {
                    QuestUIElement q = Instantiate(QuestUIElementPrefab, QuestsParent);
                    _UIElements.Add(q);
                }

                _globalQuestElements = new List<Image>();
                for (int i = 0; i < config.GlobalQuestQuantity; i++)
                {
                    Image image = Instantiate(DefaultGlobalQuestToggle, GlobalQuestToggleParent);
                    image.gameObject.SetActive(true);
                    _globalQuestElements.Add(image);
                }
            }

            Refresh();
           
            Show();
        }

        /// <summary>
        /// Close the quests view.
        /// </summary>
        public void Close()
        {
            Hide();
            ResizeCrossPromo.PushItemEvent?.Invoke(true);
        }

        /// <summary>
        /// Refresh all the UI element with the updated data on the quests.
        /// </summary>
        public void Refresh()
        {
            QuestsSave save = QuestsManager.Instance.CurrentSave;
            QuestsConfig config = QuestsManager.Instance.Config;

            // Row i always shows save.CurrentQuests[i], and the index is passed to the row so it
            // knows its position.
            for (int i = 0; i < _UIElements.Count; i++)
            {
                QuestState questState= save.CurrentQuests[i];
                QuestUIElement element = _UIElements[i];
                element.Refresh(i, questState);
            }

            for (int i = 0; i < _globalQuestElements.Count; i++)
            {
                // Toggles below the progress value show as done. For example, progress 3 with a
                // quantity of 5 marks toggles 0 to 2 as done and toggles 3 and 4 as undone.
                _globalQuestElements[i].sprite = i < save.GlobalQuestProgress ? DoneSprite : UndoneSprite;
            }

            // The two conditions are complementary, so only one dock is active at a time. The
            // claim dock appears once progress reaches the quantity.
            GlobalQuestClaimDock.SetActive(save.GlobalQuestProgress >= config.GlobalQuestQuantity);
            GlobalQuestDefaultDock.SetActive(save.GlobalQuestProgress < config.GlobalQuestQuantity);
        }

        public void ClaimGlobalReward()
        {
            QuestsManager.Instance.ClaimGlobalQuest();
            Refresh();
        }

        public void ShowReward(int amount)
        {
            // Any running reward animation is cancelled before this one starts.
            RewardManager.instance.CancelCurrentAnim();

            // The amount is credited 1.5 seconds after the call, while the coins start flying
            // straight away. When the coins finish, their callback only raises the
            // currency-changed notification.
            DOVirtual.DelayedCall(1.5f, () =>
            {
                CurrencyManager.Instance.AddToCurrency(amount, CurrencyManager.Instance.MainCurrency);
            });

            RewardManager.SpawnUICoins(CoinParent, CoinDestination, CoinDestination, () =>
                {
                    CurrencyManager.Instance.OnCurrencyChangedInvoker1();
                }, true, false, amount
            );
        }

        public void ValidateQuests()
        {
            // Every current quest gets its type's event triggered with 100 and 100 as the
            // parameters.
            foreach(QuestState item in QuestsManager.Instance.CurrentSave.CurrentQuests)
            QuestsManager.Instance.TriggerEventWithSecondaryParameter(item.Data.Type, 100, 100);
        }
    }
}
