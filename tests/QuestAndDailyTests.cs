using System.IO;
using CyveBexSdk.Internal.CalroRex.RemoteConfig;
using Game.Host;
using TalroDor.DrawClimber;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The quests and the daily reward from the start, built by the start program's scenes and
    /// driven by its commands; a new launch keeps the saved data.
    /// </summary>
    public class QuestAndDailyTests : EngineTest
    {
        readonly StringWriter output = new StringWriter();
        Commands commands;

        public QuestAndDailyTests()
        {
            Launch();
        }

        /// <summary>A new process: the A/B switches not yet published, remote config not yet asked.</summary>
        void Launch()
        {
            SetStatic(typeof(ABTestHandler), "isInit", false);
            SetStatic(typeof(ABTestHandler), "instance", null);
            SetStatic(typeof(RemoteConfigManager), "_instance", null);
            Launcher.Launch();
            commands = new Commands(output);
        }

        string Show()
        {
            output.GetStringBuilder().Clear();
            commands.Run("show");
            return output.ToString();
        }

        [Fact]
        public void ADrawingCompletesTheDrawingQuestWhoseClaimPaysAndReplacesItAndTheQuestsAreKeptOnTheNextLaunch()
        {
            commands.Run("wait 2");
            commands.Run("click StartButton");
            commands.Run("wait 0.5");
            commands.Run("drag 300,700 400,750 500,800 600,850 700,800 800,750");
            commands.Run("click QuestsButton");
            string done = Show();
            Assert.Contains("text Desc: Draw a leg", done);
            Assert.Contains("button QuestClaimButton", done);

            commands.Run("click QuestClaimButton");
            commands.Run("wait 2");
            string claimed = Show();
            Assert.Contains("currency Coins: 50,", claimed);
            Assert.DoesNotContain("Draw a leg", claimed);
            Assert.Contains("text Desc: Draw 2 long legs", claimed);

            commands.Run("quit");
            Launch();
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
            Assert.DoesNotContain("panel DailyRewardPanel", Show());
            commands.Run("quit");

            Launch();
            commands.Run("wait 2");
            string day = Show();
            Assert.Contains("panel DailyRewardPanel", day);
            Assert.Contains("text DayNumber: 1", day);
            Assert.Contains("text CurrencyAmount: + 30", day);
            commands.Run("click ButtonRV");
            commands.Run("wait 3");
            string claimed = Show();
            Assert.DoesNotContain("panel DailyRewardPanel", claimed);
            Assert.Contains("currency Coins: 90,", claimed);
        }
    }
}
