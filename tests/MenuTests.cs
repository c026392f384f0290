/*
 * Exercises the menu panels: the in-game progression bar and its completion event, a star icon's
 * fade, the bonus banner with no progression view, the score text's fade and the game-over
 * continue offer. Container, Inactive and InGamePanel build the object graph the panels need,
 * wiring private references by name with Set. Scene tests register a builder for scene 3 with
 * EngineLoop.AddScene, load the scene and step once, so the builder has run before the panel is
 * used. Timed effects are then driven with EngineLoop.Run before each check.
 */
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : EngineTest
    {
        /// <summary>A panel container with its canvas and canvas group, as the menus' prefabs hold it.</summary>
        static T Container<T>(string name) where T : UIPanelContainer
        {
            var go = new GameObject(name);
            var container = go.AddComponent<T>();
            Set(container, "canvas", go.AddComponent<Canvas>());
            Set(container, "canvasGroup", go.AddComponent<CanvasGroup>());
            Set(container, "gameObject", go);
            return container;
        }

        /// <summary>
        /// The object is deactivated before T is added, which keeps Unity from calling the
        /// component's Awake and OnEnable. Views built this way stay off and do none of their
        /// setup.
        /// </summary>
        static T Inactive<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        /// <summary>The in-game panel with the fill bar given, the other views off, and its bonus banner.</summary>
        static UIPanelInGame InGamePanel(FillImage bar)
        {
            var panel = new GameObject("UIPanelInGame").AddComponent<UIPanelInGame>();
            panel.container = Container<UIPanelContainer>("In Game");
            var banner = panel.uiBandeauStartBonusLevel = new GameObject("Bonus Banner", typeof(CanvasGroup)).AddComponent<UIBandeauSuccessGameOver>();
            banner.imagePanel = new GameObject("Banner").AddComponent<Image>();
            banner.text = new GameObject("Text").AddComponent<Text>();
            banner.reflectImagesParent = new GameObject("Reflects").AddComponent<RectTransform>();
            Set(panel, "fillImage", bar);
            // The icon bar, grid and logo are built inactive, so none of them is active alongside
            // the fill bar passed in.
            Set(panel, "FillImageIcon", Inactive<FillImageWithIcon>("Fill Image Icon"));
            Set(panel, "uiGridManager", Inactive<UIGridManager>("Grid"));
            Set(panel, "useLogo", Asset<GlobalBool>("useLogo"));
            Set(panel, "useButtonToStart", Asset<GlobalBool>("useButtonToStart"));
            Set(panel, "logo", Inactive<UILogo>("Logo"));
            return panel;
        }

        [Fact]
        public void TheFillBarIsFullAtTheLastStepAndReportsCompletionOnce()
        {
            var settings = Asset<MenuManagerSettings>("MenuManagerSettings");
            // The bar type is set and INIT is called before the scene loads, so the panel is built
            // under that setting.
            settings.PROGRESSION_BAR_TYPE = PROGRESSION_BAR_TYPE.BAR;
            settings.INIT();
            var completedEvent = Asset<AAGameEvent>("progressionCompletedEvent");
            int completions = 0;
            UIPanelInGame panel = null;
            FillImage bar = null;
            EngineLoop.AddScene(3, "Main", () =>
            {
                bar = new GameObject("Fill Image").AddComponent<FillImage>();
                bar.imageFill = new GameObject("Fill").AddComponent<Image>();
                bar.imageBack = new GameObject("Back").AddComponent<Image>();
                Set(bar, "containerBar", new GameObject("Bar").AddComponent<RectTransform>());
                bar.progressionCompletedEvent = completedEvent;
                var listener = new GameObject("On Progression Completed").AddComponent<AAGameEventListener>();
                listener.Event = completedEvent;
                // The persistent listener counts each raise of the completion event, so a repeated
                // raise would show as a count above one.
                UnityEventTools.AddPersistentListener(listener.Response, () => completions++);

                panel = InGamePanel(bar);
            });
            SceneManager.LoadScene(3);
            EngineLoop.Step();

            // Init(4, 3) and two Increments fill two of three steps: 2/3 ≈ 0.667, compared to
            // three decimals after half a second, with no completion yet.
            panel.Init(4, 3);
            panel.Increment();
            panel.Increment();
            EngineLoop.Run(0.5f);
            Assert.Equal(2f / 3f, bar.imageFill.fillAmount, 3);
            Assert.Equal(0, completions);

            panel.Increment();
            EngineLoop.Run(0.5f);
            Assert.Equal(1f, bar.imageFill.fillAmount);
            Assert.Equal(1, completions);

            // An Increment past the end and a forced progression of 1 do not report completion
            // again.
            panel.Increment();
            panel.ForceProgression(1f);
            EngineLoop.Run(0.5f);
            Assert.Equal(1, completions);
        }

        [Fact]
        public void AStarInitAgainDuringItsLossStaysAndRepeatedChecksFadeItInToFull()
        {
            var star = new GameObject("Star").AddComponent<StarFillIconParent>();
            star.star = new GameObject("Star Image").AddComponent<Image>();
            // Check(0.8) is made on a star set up with 0.5 and true. Then 0.2 s later it is set up
            // again the same way, and a second after that it must be enabled and fully opaque.
            star.Init(0.5f, true);
            star.Check(0.8f);
            EngineLoop.Run(0.2f);
            star.Init(0.5f, true);
            EngineLoop.Run(1f);
            Assert.True(star.IsEnabled());
            Assert.Equal(1f, star.star.color.a);

            // The same with false: a Check(0.1) made 0.2 s after the Init still ends at alpha 1
            // after a second.
            star.Init(0.5f, false);
            EngineLoop.Run(0.2f);
            star.Check(0.1f);
            EngineLoop.Run(1f);
            Assert.Equal(1f, star.star.color.a);
        }

        [Fact]
        public void WithoutAProgressionViewTheBonusBannerComesAndGoesAndAForcedStepIsIgnored()
        {
            var settings = Asset<MenuManagerSettings>("MenuManagerSettings");
            // NOTHING leaves the panel without a progression view; the fill bar it is given is
            // built inactive.
            settings.PROGRESSION_BAR_TYPE = PROGRESSION_BAR_TYPE.NOTHING;
            settings.INIT();
            UIPanelInGame panel = null;
            EngineLoop.AddScene(3, "Main", () =>
            {
                panel = InGamePanel(Inactive<FillImage>("Fill Image"));
            });
            SceneManager.LoadScene(3);
            EngineLoop.Step();

            panel.DOUIBonusLevelAnimATSTART(true);
            EngineLoop.Run(1.5f);
            Assert.True(panel.uiBandeauStartBonusLevel.gameObject.activeSelf);
            // The banner shown for the bonus level is still up at 1.5 s. Once the game starts it
            // must be off within a second, and ForceProgression(2) in between does not stop it
            // going.
            panel.OnGameHasStarted(true);
            panel.ForceProgression(2);
            EngineLoop.Run(1f);
            Assert.False(panel.uiBandeauStartBonusLevel.gameObject.activeSelf);
        }

        [Fact]
        public void TheScoreHiddenIsTheScoreShownAgain()
        {
            var view = Inactive<UIProgression>("Progression");
            var score = new GameObject("TextScore1").AddComponent<Text>();
            Set(view, "textScore1", score);
            Set(view, "textScore", new GameObject("TextScore").AddComponent<TMPro.TextMeshProUGUI>());
            // Hiding and then showing, each given half a second, brings the Text's alpha back to
            // 1.
            view.HideTextScore();
            EngineLoop.Run(0.5f);
            view.ShowTextScore();
            EngineLoop.Run(0.5f);
            Assert.Equal(1f, score.color.a);
        }

        [Fact]
        public void TheContinueScreenAnswersFalseWhenTheVideoIsNotWatched()
        {
            UIPanelGameOver gameOver = null;
            ContinueScreen popup = null;
            EngineLoop.AddScene(3, "Main", () =>
            {
                popup = Container<ContinueScreen>("Continue Screen");
                gameOver = new GameObject("UIPanelGameOver").AddComponent<UIPanelGameOver>();
                gameOver.container = Container<UIPanelContainer>("Game Over");
                gameOver.continueScreen = popup;
                gameOver.tutoGameOver = Inactive<UITutoContainer>("Tuto Game Over");
            });
            SceneManager.LoadScene(3);
            EngineLoop.Step();
            // With the rewarded video marked as not watched, the offer must answer false.
            CyveBex.SetRewardedVideoWatchedForTests(false);

            var answers = new List<bool>();
            // ShowPopupContinue shows the popup at once (alpha 1) and reports the answer to the
            // callback; Continue then yields false and hides it (alpha 0).
            gameOver.ShowPopupContinue(answers.Add);
            Assert.Equal(1f, popup.GetCanvasGroup().alpha);
            popup.OnClickedContinue();
            Assert.Equal(new[] { false }, answers);
            Assert.Equal(0f, popup.GetCanvasGroup().alpha);

            // A second offer in the same game over is refused at once, without a video.
            gameOver.ShowPopupContinue(answers.Add);
            Assert.Equal(new[] { false, false }, answers);
            // Assert.Single shows that CyveBex showed one rewarded video across both offers.
            Assert.Single(CyveBex.RewardedVideosShown);
        }
    }
}
