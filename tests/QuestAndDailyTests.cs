/*
 * Plays the game through the start program's text commands and reads the screen as text with Show.
 * Each check is a line the screen must or must not contain, such as "currency Coins: 50,". Tests
 * wait a couple of seconds after each launch before reading the screen.
 */
using System;
using System.Globalization;
using TalraTia.Tech;
using TalraTia.Tool.CalroRexHelper;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The quests and the daily reward from the start, built by the start program's scenes and
    /// driven by its commands; a new launch keeps the saved data.
    /// </summary>
    public class QuestAndDailyTests : StartTest
    {
        [Fact]
        public void ADrawingCompletesTheDrawingQuestWhoseClaimPaysAndReplacesItAndTheQuestsAreKeptOnTheNextLaunch()
        {
            StartAndDraw();
            commands.Run("click QuestsButton");
            string done = Show();
            Assert.Contains("text Desc: Draw a leg", done);
            Assert.Contains("button QuestClaimButton", done);

            // The claim pays 50 coins within two seconds, and the next quest replaces the
            // completed one.
            commands.Run("click QuestClaimButton");
            commands.Run("wait 2");
            string claimed = Show();
            Assert.Contains("currency Coins: 50,", claimed);
            Assert.DoesNotContain("Draw a leg", claimed);
            Assert.Contains("text Desc: Draw 2 long legs", claimed);

            commands.Run("quit");
            Relaunch();
            commands.Run("wait 2");
            commands.Run("click QuestsButton");
            string next = Show();
            Assert.Contains("text Desc: Draw 2 long legs", next);
            Assert.DoesNotContain("Draw a leg", next);
            Assert.Contains("currency Coins: 50,", next);
        }

        [Fact]
        public void TheSecondLaunchOfADayShowsDayOneWhoseVideoClaimPaysThreeTimesItsCoins()
        {
            commands.Run("wait 2");
            // The first launch offers no daily reward; the second launch of the same day shows day
            // 1, worth 30 coins.
            Assert.DoesNotContain("panel DailyRewardPanel", Show());
            commands.Run("quit");

            Relaunch();
            commands.Run("wait 2");
            string day = Show();
            Assert.Contains("panel DailyRewardPanel", day);
            Assert.Contains("text DayNumber: 1", day);
            Assert.Contains("text CurrencyAmount: + 30", day);
            // The video claim pays 3 × 30 = 90 coins and closes the panel.
            commands.Run("click ButtonRV");
            commands.Run("wait 3");
            string claimed = Show();
            Assert.DoesNotContain("panel DailyRewardPanel", claimed);
            Assert.Contains("currency Coins: 90,", claimed);
        }

        [Fact]
        public void TheEighthLoginDayStartsTheCycleAgainAtTheFirstDaysCoins()
        {
            commands.Run("wait 2");
            commands.Run("quit");
            // Seven login days counted, the last one yesterday.
            BinaryPrefs.SetInt("CycleData_CurrentLoginDay", 7);
            // Yesterday's date is written as yyyy-MM-dd in the invariant culture, so the saved
            // text does not depend on the machine's culture. ForceSave puts both values on disk
            // before Relaunch.
            BinaryPrefs.SetString("TimeManager_LastSessionDate", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            BinaryPrefs.ForceSave();

            Relaunch();
            commands.Run("wait 2");
            string day = Show();
            Assert.Contains("text DayNumber: 8", day);
            // Day 8 pays the same 30 coins as day 1.
            Assert.Contains("text CurrencyAmount: + 30", day);
        }

        [Fact]
        public void WithTheRemoteConfigOffTheSecondLaunchOfADayStillShowsDayOne()
        {
            // The switch is turned off on each launch, before and after Relaunch, so neither run
            // uses remote configs.
            Resources.Load<CalroRexSettingsData>("CalroRexSettings").IsRemoteConfigsEnable = false;
            commands.Run("wait 2");
            commands.Run("quit");

            Relaunch();
            Resources.Load<CalroRexSettingsData>("CalroRexSettings").IsRemoteConfigsEnable = false;
            commands.Run("wait 2");
            string day = Show();
            Assert.Contains("panel DailyRewardPanel", day);
            Assert.Contains("text CurrencyAmount: + 30", day);
        }
    }
}
