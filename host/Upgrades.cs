using System.Collections.Generic;
using TalraTia.Tech.ChestRoom;
using TalroDor.Internal;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Game.Host.Editor;

namespace Game.Host
{
    /// <summary>
    /// The upgrades, the offline earnings and the in-game HUD in the scenes: the upgrade panel with
    /// its speed and offline-earnings buttons and the camera's upgrade animation (the level), the
    /// offline-earnings panel and the in-game panel's progress view (the persistent menu).
    /// </summary>
    public static class Upgrades
    {
        /// <summary>
        /// The upgrade panel on the level's canvas, and the camera's upgrade clip: set going by an
        /// upgrade, its end event gives the start button and the panel back.
        /// </summary>
        public static void Build(GameObject canvas, GameObject camera, IGameManager game, UIButtonStart start)
        {
            var go = canvas.UI("UpgradeManager", typeof(Canvas), typeof(CanvasGroup));
            var panel = go.AddComponent<UpgradeManager>();
            panel.Set("canvas", go.GetComponent<Canvas>()).Set("canvasGroup", go.GetComponent<CanvasGroup>()).Set("gameObject", go);
            Shared<GlobalBool>("useUpgradeManager").Set("value", true);
            panel.Set("buttons", new List<UpgradeButton>
            {
                Button<SpeedUpgradeButton>(go, "SPEED Upgrade Button", "Speed", "SpeedLevel", "upgrade_speedValue"),
                // The ad placement of the offline button is told by this name, two spaces included.
                Button<OfflineEarningsUpgradeButton>(go, "OFFLINE EARNINGS  Upgrade Button", "OfflineEarnings", "OfflineEarningsLevel", "upgrade_offlineEarningsValue"),
            });
            go.Listen(Shared<AAGameEvent>("onGameManagerStarted"), panel.OnGameManagerStarted);
            go.Listen(Shared<AAGameEventBool>("gameHasStartedEvent"), panel.OnGameStarted);
            go.Listen(Shared<AAGameEventString>("onUpgradeCompetence"), panel.OnUpgrade);

            var animator = camera.AddComponent<Animator>();
            animator.AddClipEvent("Upgrade", 1f, "AnimationTriggered");
            var clipEnd = camera.AddComponent<AnimationEventTrigger>().triggeredEvent;
            UnityEventTools.AddPersistentListener(clipEnd, game.AnimUpgradeCompleted);
            UnityEventTools.AddPersistentListener(clipEnd, panel.OnAnimCamUpgradeCompleted);
            UnityEventTools.AddPersistentListener(clipEnd, start.OnAnimUpgradeCompleted);
            var upgraded = camera.AddComponent<AAGameEventListenerString>().Set("Event", Shared<AAGameEventString>("onUpgradeCompetence"));
            UnityEventTools.AddStringPersistentListener(upgraded.Response, animator.SetTrigger, "Upgrade");
        }

        /// <summary>
        /// An upgrade button with its own name, level and value assets: its price, level and video
        /// texts, the "available soon" mark, the tutorial hand, and the Button (PREFIX + "Button") that buys.
        /// </summary>
        static UpgradeButton Button<T>(GameObject panel, string name, string prefix, string level, string value) where T : UpgradeButton
        {
            var go = panel.UI(name, typeof(CanvasGroup));
            var upgrade = go.AddComponent<T>();
            var buy = go.Button(prefix + "Button", upgrade.OnClicked);
            return upgrade.Set("canvasGroup", go.GetComponent<CanvasGroup>()).Set("button", buy.transform)
                .Set("textPrice", Text(go, prefix + "Price", "")).Set("textLevel", Text(go, prefix + "Level", ""))
                .Set("rvText", Text(go, prefix + "Video", "VIDEO").gameObject)
                .Set("AVAILABLE_SOON_GO", go.UI(prefix + "AvailableSoon"))
                .Set("buttonUpgradeTuto", go.UI(prefix + "Tuto").AddComponent<ButtonUpgradeTuto>())
                .Set("NAME", Shared<GlobalString>(prefix + "Name").Set("value", prefix.ToUpper()))
                .Set("level", Shared<GlobalPlayerPrefsInt>(level))
                .Set("VALUE_TO_USE", Shared<GlobalFloat>(value));
        }

        static Text Text(GameObject parent, string name, string words)
        {
            var text = parent.UI(name, typeof(Text)).GetComponent<Text>();
            text.text = words;
            return text;
        }

        /// <summary>
        /// The offline-earnings panel of the persistent menu: the offline button's rate for the
        /// hours away, claimed as it is or five times by video.
        /// </summary>
        public static void OfflineEarnings(GameObject menu)
        {
            var go = menu.UI("OfflineEarnings", typeof(Canvas), typeof(CanvasGroup));
            var panel = go.AddComponent<UICollectOfflineEarningsContainer>();
            var content = go.UI("OfflineEarningsContent");
            panel.Set("canvas", go.GetComponent<Canvas>()).Set("canvasGroup", go.GetComponent<CanvasGroup>()).Set("gameObject", go)
                .Set("container", content).Set("VALUE_TO_USE", Shared<GlobalFloat>("upgrade_offlineEarningsValue"));
            panel.rewardIcon = content.UI("RewardIcon", typeof(Image)).GetComponent<Image>();
            panel.imageRadialRayon = content.UI("Rays", typeof(Image)).GetComponent<Image>();
            panel.textCountCoins = Text(content, "TextCountCoins", "");
            panel.targetUICoin = go.UI("CoinsTarget").GetComponent<RectTransform>();
            panel.claimBtn = Scenes.Claim(content, "OfflineClaimButton", panel.OnClickedClaim);
            panel.claimRvBtn = Scenes.Claim(content, "OfflineClaimX5Button", panel.OnClickedClaimX5);
            go.Listen(Shared<AAGameEvent>("onGameManagerStarted"), panel.OnGameManagerHasStarted);
        }

        /// <summary>
        /// The in-game panel as its code reads it: the settings keep the bar view, which gets its bar
        /// and its texts (the level from the menu's Init); the tutorial container (the start button
        /// is used, so it stays off) and the bonus banner's parts (off but on a bonus level).
        /// </summary>
        public static void Hud(IMenuManager menu, UIPanelInGame panel)
        {
            Shared<MenuManagerSettings>("MenuManagerSettings").PROGRESSION_BAR_TYPE = PROGRESSION_BAR_TYPE.BAR;
            var view = panel.transform.Find("FillImage").GetComponent<FillImage>();
            var bar = view.gameObject.UI("Bar");
            view.Set("containerBar", bar.GetComponent<RectTransform>());
            view.imageBack = bar.UI("ImageBack", typeof(Image)).GetComponent<Image>();
            view.imageFill = bar.UI("ImageFill", typeof(Image)).GetComponent<Image>();
            view.Set("textLevel", Tmp(view.gameObject, "TextLevel")).Set("textLevel1", Text(view.gameObject, "TextLevel1", ""))
                .Set("textScore", Tmp(view.gameObject, "TextScore"));

            var tuto = panel.gameObject.UI("TutoInGame", typeof(CanvasGroup));
            tuto.SetActive(false);
            var tutoContainer = tuto.AddComponent<UITutoContainer>().Set("canvasGroup", tuto.GetComponent<CanvasGroup>()).Set("text", Tmp(tuto, "TextTuto"));
            tutoContainer.imageBack = tuto.UI("ImageBack", typeof(Image)).GetComponent<Image>();
            panel.Set("tutoContainer", tutoContainer);

            var banner = panel.uiBandeauStartBonusLevel;
            banner.gameObject.AddComponent<CanvasGroup>();
            banner.text = Text(banner.gameObject, "TextBonusLevel", "");
            banner.reflectImagesParent = banner.gameObject.UI("Reflects").GetComponent<RectTransform>();
            banner.gameObject.SetActive(false);

            panel.gameObject.Listen(Shared<AAGameEvent>("onGameManagerStarted"), panel.OnGameManagerStarted);
            panel.gameObject.Listen(Shared<AAGameEventBool>("gameHasStartedEvent"), panel.OnGameHasStarted);
            UnityEventTools.AddPersistentListener(menu.initProgressionEvent, panel.Init);
        }

        static TextMeshProUGUI Tmp(GameObject parent, string name)
        {
            return parent.UI(name, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        }
    }
}
