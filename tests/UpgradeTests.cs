using System;
using System.Linq;
using TalraTia.Tech.Items;
using TalroDor.DrawClimber;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The upgrades, the offline earnings and the in-game HUD from the start, on level 2 (the
    /// upgrade panel shows from level 2 on), driven by the start program's commands.
    /// </summary>
    public class UpgradeTests : StartTest
    {
        /// <summary>A new launch on level 2, with the saved prefs (ints or strings) of an earlier session.</summary>
        void Launch(params (string key, object value)[] prefs)
        {
            PlayerPrefs.SetInt("GlobalPlayerPrefsInt_m_currentLevel", 2);
            foreach (var (key, value) in prefs)
            {
                if (value is int i) PlayerPrefs.SetInt(key, i);
                else PlayerPrefs.SetString(key, (string)value);
            }
            PlayerPrefs.Save();
            Relaunch();
        }

        [Fact]
        public void AnUpgradeIsPaidInCoinsAndByVideoWhenShortAndTheStartButtonComesBackAfterIt()
        {
            Launch();
            CurrencyManager.Instance.AddToCurrency(120, CurrencyManager.Instance.MainCurrency);
            commands.Run("wait 2");
            Assert.Contains("text SpeedPrice: 50", Show());
            commands.Run("click SpeedButton");
            commands.Run("wait 0.5");
            // While the camera's upgrade animation plays, the start button and the panel are
            // hidden; the button's label already has the next price.
            Assert.DoesNotContain("button StartButton", Show());
            Assert.Equal("70", UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == "SpeedPrice").text);
            commands.Run("wait 1");
            string bought = Show();
            Assert.Contains("currency Coins: 70", bought);
            Assert.Contains("text SpeedLevel: LVL 2", bought);
            Assert.Contains("text SpeedPrice: 70", bought);
            Assert.Contains("button StartButton", bought);
            Assert.Equal(0.05f, GameManager.instance.player.GetSpeedUpgradeValue(), 3);

            // The price shown is the price paid; then short of coins, the offline upgrade goes by video.
            commands.Run("click SpeedButton");
            commands.Run("wait 1.5");
            Assert.Contains("text OfflineEarningsVideo: VIDEO", Show());
            commands.Run("click OfflineEarningsButton");
            commands.Run("wait 1.5");
            Assert.Contains("currency Coins: 0", Show());
            Assert.Equal(1, PlayerPrefs.GetInt("GlobalPlayerPrefsInt_OfflineEarningsLevel"));
        }

        [Fact]
        public void AReturnPaysTheOfflineRateForTheHoursAwayUpTo48AndFiveTimesByVideo()
        {
            Launch(("GlobalPlayerPrefsInt_OfflineEarningsLevel", 2), ("OfflineEarningsUpgradeButton_FIRST_TIME", 0),
                ("LAST_OPEN_TIME", DateTime.Now.AddHours(-50).ToBinary().ToString()));
            commands.Run("wait 2");
            // Level 2 earns 2^1.5 coins an hour, for 48 hours at most.
            Assert.Contains("text TextCountCoins: 135", Show());
            commands.Run("click OfflineClaimX5Button");
            commands.Run("wait 2.5");
            string claimed = Show();
            Assert.Contains("currency Coins: 675", claimed);
            Assert.DoesNotContain("panel OfflineEarnings", claimed);
        }

        [Fact]
        public void AClaimStartedBeforeTheLevelSceneIsActivePaysWhenItIs()
        {
            Launch(("GlobalPlayerPrefsInt_OfflineEarningsLevel", 2), ("OfflineEarningsUpgradeButton_FIRST_TIME", 0),
                ("LAST_OPEN_TIME", DateTime.Now.AddHours(-50).ToBinary().ToString()));
            commands.Run("wait 2");
            EngineLoop.AddScene(3, "Other", () => { });
            SceneManager.LoadScene(3);
            commands.Run("click OfflineClaimButton");
            commands.Run("wait 0.1");
            SceneManager.LoadScene(Game.Host.Launcher.Game);
            commands.Run("wait 2.5");
            Assert.Contains("currency Coins: 135", Show());
        }

        [Fact]
        public void TheHudShowsTheLevelBeforeAndDuringTheRun()
        {
            Launch();
            commands.Run("wait 2");
            Assert.Contains("text TextLevel: LEVEL 2", Show());
            commands.Run("click StartButton");
            Assert.True(GameManager.instance.gameHasStarted);
            Assert.Contains("text TextLevel: LEVEL 2", Show());
        }
    }
}
