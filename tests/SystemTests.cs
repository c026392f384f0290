/*
 * Runs the game from its launch to check the no-ads purchase, the interstitials, the sound button
 * and the translated label. It reads the purchase requests, premium state and interstitials
 * recorded by CyveBex. LoseAndRetry scripts a lost level and its retry. A quit followed by
 * Relaunch checks what survives into the next launch.
 */
using System;
using TalroDor.Internal.Sound;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// No ads, the sound button and the translated label from the start, built by the start
    /// program's scenes and driven by its commands.
    /// </summary>
    public class SystemTests : StartTest
    {
        /// <summary>A level lost (the opponent first, no continue) and retried: an interstitial.</summary>
        void LoseAndRetry()
        {
            // The opponent crosses the finish line before the player, so the level is lost; the
            // continue is refused, the level retried, and three seconds are waited.
            foreach (var line in new[] { "click StartButton", "wait 0.5", "touch Opponent(Clone) FinishLine", "touch Player(Clone) FinishLine",
                "click NoContinueButton", "wait 1", "click RetryButton", "wait 3" })
                commands.Run(line);
        }

        [Fact]
        public void AnUnpaidNoAdsPurchaseGrantsNothingTheInterstitialsGoOnAndTheNoAdsButtonShowsAfterTheThird()
        {
            commands.Run("wait 2");
            commands.Run("click OpenNoAdsButton");
            commands.Run("click BuyNoAdsButton");
            // The buy click must file exactly one "no_ads" request, yet the player must stay
            // non-premium.
            Assert.Equal(new[] { "no_ads" }, CyveBex.PurchaseRequests);
            Assert.False(CyveBex.IsPremium());

            // The no-ads button must be absent before each of the three rounds, then listed once
            // three interstitials have been shown.
            for (int i = 0; i < 3; i++)
            {
                Assert.DoesNotContain("button NoAdsButton", Show());
                LoseAndRetry();
            }
            Assert.Equal(3, CyveBex.InterstitialsShown.Count);
            Assert.Contains("button NoAdsButton", Show());
        }

        [Fact]
        public void TheSoundButtonSwitchesTheSoundOffWithItsOffImageAndTheStateIsSaved()
        {
            commands.Run("wait 2");
            Assert.DoesNotContain("panel SoundOff", Show());
            commands.Run("click SoundButton");
            Assert.Contains("panel SoundOff", Show());

            // After quit and Relaunch, the saved "ButtonSound" bool, read with a default of true,
            // must be false.
            commands.Run("quit");
            Relaunch();
            Assert.False(PlayerPrefsX.GetBool("ButtonSound", true));
        }

        [Fact]
        public void TheSoundSwitchedOffStaysOffAtTheNextLaunch()
        {
            commands.Run("wait 2");
            commands.Run("click SoundButton");
            commands.Run("quit");
            Relaunch();
            commands.Run("wait 2");
            // The sound-off panel shows after the relaunch without a new click.
            Assert.Contains("panel SoundOff", Show());
        }

        [Fact]
        public void AStoppedSoundIsNoLongerPlaying()
        {
            commands.Run("wait 2");
            var click = SoundManager.instance.dicSound["SOUND CLICK"];
            // A one-second, one-channel clip of 44100 samples at 44100 Hz gives the click sound
            // something to play.
            click.GetComponent<AudioSource>().clip = AudioClip.Create("click", 44100, 1, 44100, false);
            SoundManager.PlayFX("SOUND CLICK");
            SoundManager.StopFX("SOUND CLICK");
            commands.Run("wait 0.1");
            // Each object of the stopped sound must be null or inactive a tenth of a second later.
            Assert.All(click.GetAllObjects(), fx => Assert.True(fx == null || !fx.gameObject.activeSelf));
        }

        [Fact]
        public void TheSoundLabelIsTranslatedInThePhonesLanguage()
        {
            // The language variable is set only around Relaunch and cleared in the finally, so
            // later launches do not see it; French must give the label "SON".
            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "French");
            try { Relaunch(); }
            finally { Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", null); }
            commands.Run("wait 2");
            Assert.Contains("text SoundLabel: SON", Show());
        }
    }
}
