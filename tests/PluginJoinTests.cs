/*
 * Tests small components tied to plugins and the engine: a canvas fade on unscaled time, throttled
 * haptic calls, the editor's haptic sounds, localized labels and the standard button handler. Each
 * test first sets the static or engine state it relies on, such as the time scale, the last haptic
 * time or the system language. It then steps EngineLoop so Unity's callbacks run before it acts.
 */
using I2.Loc;
using TalraTia.Tech.Buttons;
using TalroDor.Internal;
using TalroDor.Internal.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PluginJoinTests : EngineTest
    {
        [Fact]
        public void TheLoadingFlashFadesOutOnUnscaledTimeWhileTheGameIsPaused()
        {
            var go = new GameObject("Blue background fix");
            var group = go.AddComponent<CanvasGroup>();
            var fix = go.AddComponent<CanvasFixBlueBackgroundShopAtRun>();
            // One step runs the component's start-up callbacks before time is stopped.
            EngineLoop.Step();
            Time.timeScale = 0f;

            // With timeScale at 0 the fade still advances. At 0.1 s the alpha is between 0.01 and
            // 0.6, and at 0.2 s it is 0 and the object is destroyed, which Unity's overloaded ==
            // reports as null.
            fix.OnUILoadingAnimStart();
            EngineLoop.Run(0.1f);
            Assert.InRange(group.alpha, 0.01f, 0.6f);
            EngineLoop.Run(0.1f);
            Assert.Equal(0f, group.alpha);
            Assert.True(go == null);
        }

        [Fact]
        public void LightHapticsWithin20MillisecondsAreDroppedButAFailureAlwaysPlays()
        {
            HapticHelper.vibrationEnabled = true;
            HapticHelper.lastHaptic = 0f;
            // A zero last time plus 0.1 s of run puts the last haptic more than 20 ms back, so the
            // first light impact plays.
            EngineLoop.Run(0.1f);

            HapticHelper.LightImpact();
            float first = HapticHelper.lastHaptic;
            Assert.Equal(Time.realtimeSinceStartup, first);
            EngineLoop.Step();
            // One step later the Selection is dropped and lastHaptic keeps the first time, while
            // Failure still plays.
            HapticHelper.Selection();
            Assert.Equal(first, HapticHelper.lastHaptic);
            HapticHelper.Failure();
            Assert.Equal(MoreMountains.NiceVibrations.HapticTypes.Failure, MoreMountains.NiceVibrations.MMVibrationManager.lastHaptic);
            EngineLoop.Step();
            HapticHelper.MediumImpact();
            Assert.Equal(Time.realtimeSinceStartup, HapticHelper.lastHaptic);
        }

        [Fact]
        public void TheEditorsHapticSoundsPlayNothingOnThePhone()
        {
            new GameObject("Haptic sounds", typeof(AudioSource)).AddComponent<HapticEditorSoundHelper>();
            EngineLoop.Step();

            // There is no assertion: the test passes when both calls return without an exception.
            HapticEditorSoundHelper.HeavyImpact();
            HapticEditorSoundHelper.Success();
        }

        [Fact]
        public void ALabelIsTranslatedAndRecasedAndATermWithoutTranslationStaysAsWritten()
        {
            Application.SetSystemLanguage(SystemLanguage.French);
            LocalizationManager.CurrentLanguage = "French";
            LocalizationManager.AddTranslation("French", "hour", "heure");
            AALocalizationManager.CheckIfEnglishOrChineseOrJapanese();
            Assert.True(AALocalizationManager.isFrench);
            Assert.Equal("UNLOCKED!", AALocalizationManager.Translate("UNLOCKED!"));

            var label = new GameObject("Label");
            // The label stays inactive until its text and term modification are set, so its
            // enable-time code sees both; ToUpperFirst then turns heure into Heure.
            label.SetActive(false);
            var localize = label.AddComponent<AALocalize>();
            localize.text = label.AddComponent<TextMeshProUGUI>();
            localize.text.text = "hour";
            localize.termModification = Localize.TermModification.ToUpperFirst;
            label.SetActive(true);
            EngineLoop.Step();
            Assert.Equal("Heure", localize.text.text);

            // The language and flags go back to English so later tests do not start in French.
            Application.SetSystemLanguage(SystemLanguage.English);
            AALocalizationManager.CheckIfEnglishOrChineseOrJapanese();
        }

        [Fact]
        public void AButtonHandlerReportsClicksOnlyWhileItsButtonIsInteractable()
        {
            var go = new GameObject("Play button");
            var handler = go.AddComponent<ButtonStandard>();
            handler.button = go.GetComponent<Button>();
            int clicks = 0, downs = 0;
            handler.OnClicked += () => clicks++;
            handler.OnDown += () => downs++;

            var pointer = new PointerEventData(null);
            ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerClickHandler);
            // Only the first down and click count; with interactable off, both are ignored.
            handler.button.interactable = false;
            ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerClickHandler);
            Assert.Equal(1, clicks);
            Assert.Equal(1, downs);
        }
    }
}
