using System.Collections.Generic;
using TalraTia.Tech.Buttons;
using TalraTia.Tech.Items;
using TalraTia.Tool.DailyReward;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using static Game.Host.Editor;

namespace Game.Host
{
    /// <summary>
    /// The meta layer's scene pieces: the quests (their manager kept across scenes with its config,
    /// the quests button and view on the level's canvas) and the daily reward (its cycle and popup,
    /// kept across scenes), with the items they give.
    /// </summary>
    public static class Meta
    {
        /// <summary>
        /// A reward asset holding a single content: the given amount of the item with that id.
        /// </summary>
        static Reward Reward(string name, int itemId, int amount)
        {
            var reward = Asset<Reward>(name);
            reward.contents.Add(new PackContent { id = itemId, amount = amount });
            return reward;
        }

        static QuestData Quest(QuestType type, float target, float threshold, int reward, string text)
        {
            // Each quest asset is named by its type and its reward by the type plus "Reward"
            // (DrawXTime gives "DrawXTime" and "DrawXTimeReward"), so each type appears once in
            // the list.
            var quest = Asset<QuestData>(type.ToString());
            quest.Type = type;
            quest.ObjectiveParameter = target;
            quest.SecondaryParameter = threshold;
            // Pays in coins, found by the "Data/Coins" path that Assets.Create registers, so that
            // has to run first.
            quest.Reward = Reward(type + "Reward", Resources.Load<Currency>("Data/Coins").id, reward);
            quest.LongText = text;
            return quest;
        }

        /// <summary>
        /// The quests' manager, kept across scenes, with three quests at once out of five, a
        /// global quest paid after two, and the game's events it counts.
        /// </summary>
        public static void Quests()
        {
            var config = Asset<QuestsConfig>("QuestsConfig");
            // Three quests at a time out of the five below. The global quest pays 200 coins after
            // two.
            config.QuestQuantity = 3;
            config.GlobalQuestQuantity = 2;
            config.GlobalQuestReward = Reward("GlobalQuestReward", Resources.Load<Currency>("Data/Coins").id, 200);
            config.GlobalQuestText = "Complete {0} quests";
            config.Quests = new List<QuestData>
            {
                Quest(QuestType.DrawXTime, 1, 0, 50, "Draw a leg"),
                Quest(QuestType.GrabXCoins, 10, 0, 100, "Grab {0} coins"),
                Quest(QuestType.WinXTime, 3, 0, 150, "Win {0} races"),
                Quest(QuestType.DrawXLong, 2, 20, 100, "Draw {0} long legs"),
                Quest(QuestType.BreakXArms, 5, 0, 100, "Break {0} legs"),
            };

            var go = new GameObject("QuestsManager", typeof(DontDestroyMeOnLoad));
            var manager = go.AddComponent<QuestsManager>();
            manager.Config = config;
            go.Listen(Shared<AAGameEvent>("stopDrawingEvent"), manager.OnDrawEnded);
            go.Listen(Shared<AAGameEvent>("onClickedStartButton"), manager.OnGameStart);
            go.Listen(Shared<AAGameEventIntBoolInt>("levelCompletedEvent"), manager.OnGameEnded);
            // Breaking either arm counts toward the same quest.
            go.Listen(Shared<AAGameEventBool>("rightArmPartsDestroyed"), manager.OnArmBroken);
            go.Listen(Shared<AAGameEventBool>("leftArmPartsDestroyed"), manager.OnArmBroken);
            go.Listen(Shared<AAGameEvent>("onCollectCoin"), manager.OnCollectCoin);
        }

        /// <summary>
        /// The quests button and the quests view on the level's canvas; the view's panel is hidden
        /// until the button opens it.
        /// </summary>
        public static void QuestsMenu(GameObject canvas)
        {
            var view = canvas.UI("QuestsView").AddComponent<QuestsView>();
            var panel = view.gameObject.UI("QuestsPanel", typeof(CanvasGroup));
            // The panel starts both transparent and inactive.
            panel.GetComponent<CanvasGroup>().alpha = 0f;
            panel.SetActive(false);
            view.Set("m_Group", panel.GetComponent<CanvasGroup>());
            view.QuestsParent = panel.UI("Quests").GetComponent<RectTransform>();
            view.GlobalQuestDesc = panel.UI("GlobalQuestDesc", typeof(Text)).GetComponent<Text>();
            view.GlobalQuestReward = panel.UI("GlobalQuestReward", typeof(Text)).GetComponent<Text>();
            view.GlobalQuestDefaultDock = panel.UI("GlobalQuestDefaultDock");
            view.GlobalQuestClaimDock = panel.UI("GlobalQuestClaimDock");
            view.GlobalQuestClaimDock.Button("GlobalQuestClaimButton", view.ClaimGlobalReward);
            view.GlobalQuestToggleParent = panel.UI("GlobalQuestToggles").GetComponent<RectTransform>();
            view.DefaultGlobalQuestToggle = view.GlobalQuestToggleParent.gameObject.UI("GlobalQuestToggle", typeof(Image)).GetComponent<Image>();
            // The default toggle stays hidden.
            view.DefaultGlobalQuestToggle.gameObject.SetActive(false);
            view.CoinParent = panel.UI("CoinParent").GetComponent<RectTransform>();
            view.CoinDestination = panel.UI("CoinDestination").GetComponent<RectTransform>();
            view.QuestUIElementPrefab = EngineLoop.Prefab(QuestRow).GetComponent<QuestUIElement>();
            panel.Button("QuestsCloseButton", view.Close);

            // The button gets no call when it is created. Its click is bound below as a persistent
            // listener, which is saved with the scene, unlike a runtime AddListener.
            var button = canvas.Button("QuestsButton", null);
            var questsButton = button.AddComponent<QuestsButton>();
            questsButton.Notification = button.UI("Notification", typeof(Image));
            questsButton.Set("canvas", button.AddComponent<Canvas>());
            questsButton.Set("graphicRaycaster", button.AddComponent<GraphicRaycaster>());
            UnityEventTools.AddPersistentListener(button.GetComponent<Button>().onClick, questsButton.DisplayQuests);
        }

        /// <summary>A quest's row: its text, reward, progress bar, and the skip or the claim.</summary>
        static GameObject QuestRow()
        {
            var row = new GameObject("QuestRow", typeof(RectTransform));
            var element = row.AddComponent<QuestUIElement>();
            element.Desc = row.UI("Desc", typeof(Text)).GetComponent<Text>();
            element.RewardQuantity = row.UI("RewardQuantity", typeof(Text)).GetComponent<Text>();
            element.ProgressParent = row.UI("ProgressBar", typeof(Image)).GetComponent<RectTransform>();
            // 300 by 20 is the bar's full size; the filler is its child.
            element.ProgressParent.sizeDelta = new Vector2(300f, 20f);
            element.ProgressFiller = element.ProgressParent.gameObject.UI("ProgressFiller", typeof(Image)).GetComponent<RectTransform>();
            element.DefaultDock = row.UI("DefaultDock");
            element.DefaultDock.Button("QuestSkipButton", element.OnSkipClicked);
            element.ClaimDock = row.UI("ClaimDock");
            element.ClaimDock.Button("QuestClaimButton", element.OnClaimClicked);
            return row;
        }

        /// <summary>
        /// Seven days of coins growing by the day, the second a skin; the video triples the coins.
        /// </summary>
        static CycleData Cycle()
        {
            var coins = Resources.Load<Currency>("Data/Coins");
            var cycle = Asset<CycleData>("CycleData");
            cycle.baseValue = 30;
            cycle.dailyIncreaseValue = 30;
            cycle.claimMultiplier = 3;
            cycle.mainCurrency = coins;
            var days = new List<DailyReward>();
            // Seven days, with assets Day1 to Day7.
            for (int day = 1; day <= 7; day++)
            {
                // Only day 2 is a skin. Its reward is one "Data/RedSkin" item; the coin days name
                // the coin id with an amount of 0.
                bool skin = day == 2;
                days.Add(new DailyReward
                {
                    reward = Reward("Day" + day, skin ? Resources.Load<Skin>("Data/RedSkin").id : coins.id, skin ? 1 : 0),
                    isSkinReward = skin,
                });
            }
            cycle.Set("dailyRewards", days);
            return cycle;
        }

        /// <summary>
        /// The daily reward, kept across scenes: the cycle and its popup, whose panel shows the
        /// days, the claim, the video claim and the item claimer of a skin day.
        /// </summary>
        public static void DailyRewardPopup()
        {
            var root = new GameObject("DailyReward", typeof(Canvas), typeof(DontDestroyMeOnLoad));
            var controller = root.AddComponent<CycleController>();
            controller.cycleData = Cycle();
            var popup = root.UI("CyclePopup").AddComponent<CyclePopup>();
            controller.cyclePopup = popup;
            // The controller and the popup point at each other, and both links are set here.
            popup.cycleController = controller;
            var panel = popup.gameObject.UI("DailyRewardPanel", typeof(CanvasGroup));
            panel.SetActive(false);
            popup.Set("m_Group", panel.GetComponent<CanvasGroup>());
            popup.content = panel.UI("Days").transform;
            popup.dailyItemPrefab = EngineLoop.Prefab(DayRow).GetComponent<DailyItem>();
            popup.collectAnimationOrigin = panel.UI("CollectOrigin").transform;
            popup.collectAnimationDestination = panel.UI("CollectDestination").transform;
            // The collect animation ends at y 800.
            popup.collectAnimationDestination.position = new Vector3(0f, 800f, 0f);

            var claim = panel.Button("ButtonClaim", controller.Collect);
            popup.buttonClaim = claim.AddComponent<ButtonStandard>();
            popup.buttonClaim.button = claim.GetComponent<Button>();
            // No click call here: the video button's completion event, not its click, calls
            // OnRVCompleted.
            var video = panel.Button("ButtonRV", null);
            popup.buttonRV = video.AddComponent<ButtonRV>();
            popup.buttonRV.button = video.GetComponent<Button>();
            popup.buttonRV.placement = "DailyReward";
            UnityEventTools.AddPersistentListener(popup.buttonRV.onRewardedVideoCompleted, controller.OnRVCompleted);

            var claimer = panel.UI("ItemClaimer");
            popup.itemClaimer = claimer.AddComponent<ItemClaimer>();
            popup.itemClaimer.icon = claimer.UI("Icon", typeof(Image)).GetComponent<Image>();
            // The claim button gets no call of its own.
            popup.itemClaimer.claimButton = claimer.Button("ItemClaimButton", null).GetComponent<Button>();
            // Hidden until a skin day uses it.
            claimer.SetActive(false);
        }

        /// <summary>A day's row: the day and its reward, coins or a skin, collectible or collected.</summary>
        static GameObject DayRow()
        {
            var row = new GameObject("DailyItem", typeof(RectTransform));
            var item = row.AddComponent<DailyItem>();
            item.dayVisual = row.UI("Day").AddComponent<DayVisual>();
            item.dayVisual.text = item.dayVisual.gameObject.UI("DayText", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            item.dayVisual.number = item.dayVisual.gameObject.UI("DayNumber", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            item.dayVisual.background = item.dayVisual.gameObject.AddComponent<Image>();
            // Yellow marks the active day.
            item.dayVisual.activatedColor = Color.yellow;

            var reward = row.UI("Reward").AddComponent<RewardContentVisual>();
            item.rewardContentVisual = reward;
            reward.background = reward.gameObject.UI("Background", typeof(Image));
            reward.backgroundCollect = reward.gameObject.UI("BackgroundCollect", typeof(Image));
            reward.currencyContainer = reward.gameObject.UI("Currency");
            reward.currencyAmount = reward.currencyContainer.UI("CurrencyAmount", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            reward.currencyImage = reward.currencyContainer.UI("CurrencyImage", typeof(Image)).GetComponent<Image>();
            reward.skinContainer = reward.gameObject.UI("Skin");
            reward.skinImage = reward.skinContainer.UI("SkinImage", typeof(Image)).GetComponent<Image>();
            reward.tickImage = reward.gameObject.UI("Tick", typeof(Image)).GetComponent<Image>();
            // Collected rewards are drawn at half opacity.
            reward.alphaOpacityCollectedImage = 0.5f;
            return row;
        }
    }
}
