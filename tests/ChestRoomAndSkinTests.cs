/*
 * Plays whole launches of the game through StartTest's command runner. PlayerPrefs set the level
 * and the key count before a Relaunch, commands click, touch and wait, and Show's text listing is
 * searched for what is on screen. The facts cover the chest room opened by the third key, a skin
 * won by video that must persist across launches, and a start click when every free skin is
 * already collected.
 */
using System;
using System.Diagnostics;
using System.Linq;
using TalraTia.Tech.ChestRoom;
using TalraTia.Tech.Items;
using TalroDor.DrawClimber;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The chest room, the skins and the skin offer from the start.
    /// </summary>
    public class ChestRoomAndSkinTests : StartTest
    {
        /// <summary>A new launch on the level, with the keys of earlier levels.</summary>
        void LaunchOn(int level, int keys = 0)
        {
            // The level and the collected-key count are written and saved before Relaunch, so the
            // new launch reads them when it starts.
            PlayerPrefs.SetInt("GlobalPlayerPrefsInt_m_currentLevel", level);
            PlayerPrefs.SetInt(ChestRoomKeysManager.TOTAL_COLLECTED_KEY, keys);
            PlayerPrefs.Save();
            Relaunch();
        }

        [Fact]
        public void TheThirdKeyOpensTheRoomAfterTheClaimEachKeyOpensAChestThatPaysAndTheVideoRefillsTheKeys()
        {
            // Two keys from earlier levels plus the key touched in this level make the three
            // asserted below.
            LaunchOn(2, 2);
            StartAndDraw();
            commands.Run("touch Player(Clone) Key(Clone)");
            Assert.Equal(3, ChestRoomKeysManager.Instance.CurrentKeys);
            WinOverTheRamp("Arrival1");
            commands.Run("click ClaimX5Button");
            commands.Run("wait 3");
            var room = UnityEngine.Object.FindObjectOfType<ChestRoom>();
            Assert.NotNull(room);
            Assert.Contains("currency Coins: 50,", Show());

            var coins = CurrencyManager.Instance.MainCurrency;
            for (int i = 1; i <= 3; i++)
            {
                int before = coins.currentAmount;
                commands.Run("click Chest(Clone)#" + i);
                // The reward is paid after the reveal and a wait of real time (ChestHidder's Task.Delay).
                var watch = Stopwatch.StartNew();
                // Polls in 0.1 second steps, bounded by five seconds of real time, so a payout
                // that never comes fails the range check instead of hanging.
                while (coins.currentAmount == before && watch.Elapsed < TimeSpan.FromSeconds(5))
                    commands.Run("wait 0.1");
                Assert.InRange(coins.currentAmount - before, 10, 90);
                // Each opened chest leaves one Amount text, so after the i-th chest exactly i are
                // shown.
                Assert.Equal(i, Show().Split('\n').Count(l => l.StartsWith("text Amount")));
            }
            Assert.Contains("button ButtonRV", Show());
            commands.Run("click ButtonRV");
            Assert.Equal(3, room.keyArea.GetComponentsInChildren<KeyVisual>().Count(x => x.isKeyEnable));
        }

        [Fact]
        public void ASkinByVideoIsWornByTheRacerAndStillWornAfterANewLaunch()
        {
            commands.Run("wait 2");
            commands.Run("click ShopButton");
            commands.Run("click SkinVideoButton");
            // Only the part from "wearing" is compared after the relaunch, because the skin worn
            // is what must persist.
            string worn = Show().Split('\n').Single(l => l.StartsWith("racer Player(Clone)"));
            Assert.Matches("wearing (Blue|Green) Body", worn);
            commands.Run("quit");
            Relaunch();
            commands.Run("wait 2");
            Assert.Contains(worn.Substring(worn.IndexOf("wearing")), Show());
        }

        [Fact]
        public void WithNoSkinLeftToOfferTheStartClickStillStartsTheRun()
        {
            LaunchOn(3);
            foreach (var skin in Resources.Load<TalraTia.Tool.Shop.SubCategorySkinData>("Data/FreeSkins").skins)
                skin.IsCollected = true;
            commands.Run("wait 2");
            // The first start only sets the offer up; a lost race brings the level back.
            commands.Run("click StartButton");
            commands.Run("touch Opponent(Clone) FinishLine");
            commands.Run("touch Player(Clone) FinishLine");
            commands.Run("click NoContinueButton");
            commands.Run("wait 1");
            commands.Run("click RetryButton");
            commands.Run("wait 3");
            // After the retry the level is back without a run started, so the second start click
            // has to start it even with no skin left to offer.
            Assert.False(GameManager.instance.gameHasStarted);
            commands.Run("click StartButton");
            Assert.True(GameManager.instance.gameHasStarted);
        }
    }
}
