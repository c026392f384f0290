using I2.Loc;
using TalraTia.Tool.CalroRexHelper;
using TalraTia.Tool.Shop;
using TalroDor.Boing;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Localization;
using TalroDor.Internal.Sound;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using static Game.Host.Editor;

namespace Game.Host
{
    /// <summary>
    /// The system pieces and the services: the old-device check and the back key (boot), the
    /// analytics with the meta layer's observers (SDK scene), the no-ads purchase and the sound
    /// button with its translated label (persistent menu), the level's no-ads button and the menu
    /// buttons' visibility (game scene).
    /// </summary>
    public static class Services
    {
        /// <summary>The old-device check (frame rate, vibration) and the back key's exit ad, kept across scenes.</summary>
        public static void Boot()
        {
            new GameObject("OldDeviceDetection", typeof(DontDestroyMeOnLoad)).AddComponent<OldDeviceDetection>();
            new GameObject("ExitManager").AddComponent<ExitManager>();
        }

        /// <summary>The analytics, which registers the meta layer's observers (pack, item, module and video events).</summary>
        public static void Sdk()
        {
            new GameObject("AnalyticsBootStrapper").AddComponent<AnalyticsBootStrapper>();
        }

        /// <summary>
        /// In the persistent menu: the no-ads manager, the panel (buy, restore, close), the buttons
        /// that open it and restore with their handler; the sound button (shown once the A/B
        /// switches are published) with its "off" image and its label, translated.
        /// </summary>
        public static void Menu(GameObject root)
        {
            var manager = root.Child("NoAdsManager").AddComponent<NoAdsManager>();
            var panel = root.UI("NoAdsPanel", typeof(CanvasGroup)).AddComponent<NoAdsPanel>();
            panel.gameObject.Button("BuyNoAdsButton", manager.OnClickedNoAdsButton);
            panel.gameObject.Button("RestorePurchasesButton", manager.OnClickedRestoreButton);
            var close = panel.gameObject.Button("CloseNoAdsButton", null);
            UnityEventTools.AddBoolPersistentListener(close.GetComponent<Button>().onClick, panel.gameObject.SetActive, false);

            var buttons = root.UI("NoAdsButtons");
            var open = buttons.Button("OpenNoAdsButton", null).AddComponent<ButtonNoAds>();
            open.noAdsPanel = panel;
            UnityEventTools.AddPersistentListener(open.GetComponent<Button>().onClick, open.OnClickedOpenNoAdsPanel);
            var restore = buttons.Button("RestoreNoAdsButton", manager.OnClickedRestoreButton).AddComponent<ButtonNoAds>();
            var handler = buttons.AddComponent<NoAdsButtonContainerHandler>().Set("buttonNoAds", open).Set("buttonRestoreNoAds", restore);
            buttons.Listen(Shared<AAGameEvent>("onGameManagerStarted"), handler.OnGameManagerStarted);
            buttons.Listen(Shared<AAGameEventBool>("noAdsIsInitEventBool"), handler.NoAdsIsInitEvent);
            buttons.Listen(Shared<AAGameEventBool>("noAdsPurchasedCallBackSuccess"), handler.OnNoAdsSuccessCallBack);

            LocalizationManager.AddTranslation("French", "Sound", "Son");
            var sound = root.Button("SoundButton", null).AddComponent<UIButtonSound>();
            sound.imageNO = sound.gameObject.UI("SoundOff", typeof(Image), typeof(CanvasGroup));
            UnityEventTools.AddPersistentListener(sound.GetComponent<Button>().onClick, sound.OnClicked);
            var label = sound.gameObject.UI("SoundLabel", typeof(TextMeshProUGUI)).AddComponent<AALocalize>();
            label.text = label.GetComponent<TextMeshProUGUI>();
            label.text.text = "Sound";
            label.termModification = Localize.TermModification.ToUpper;
        }

        /// <summary>
        /// On the level's canvas: the no-ads button, shown by its rule at the level's start, and
        /// the menu buttons' visibility with the shop, quests and level-selector buttons.
        /// </summary>
        public static void Game(GameObject canvas)
        {
            var noAds = canvas.Button("NoAdsButton", null).AddComponent<NoAdsButtonMainView>();
            UnityEventTools.AddPersistentListener(noAds.GetComponent<Button>().onClick, noAds.PurchaseNoAds);
            noAds.gameObject.Listen(Shared<AAGameEventBool>("gameHasStartedEvent"), noAds.OnGameStarted);

            var menu = canvas.UI("MenuButtons");
            var visibility = menu.AddComponent<CalroRexButtonsVisibility>();
            visibility.YSZCPanel = menu.UI("YSZCPanel");
            visibility.Set("_shopButton", canvas.transform.Find("ShopButton").GetComponent<ShopButton>());
            visibility.Set("_levelSelectorButton", MenuButton<LevelSelectorButton>(menu, "LevelSelectorButton"));
            visibility.Set("_questsButton", canvas.GetComponentInChildren<QuestsButton>());
            menu.Listen(Shared<AAGameEvent>("onGameManagerStarted"), visibility.OnGameManagerStarted);
            menu.Listen(Shared<AAGameEventBool>("gameHasStartedEvent"), visibility.OnGameStarted);
        }

        /// <summary>A menu button, shown and hidden through its canvas and raycaster.</summary>
        public static T MenuButton<T>(GameObject parent, string name) where T : ShopButton
        {
            var button = parent.Button(name, null).AddComponent<T>();
            button.Set("canvas", button.gameObject.AddComponent<Canvas>());
            button.Set("graphicRaycaster", button.gameObject.AddComponent<GraphicRaycaster>());
            return button;
        }
    }
}
