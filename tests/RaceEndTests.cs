/*
 * Plays a race's end through the start program's commands. Besides the screen text from Show, it
 * reads GameManager.instance for the level, the player and the game state. A win is paid five
 * times by video and saved. A loss behind the opponent offers one continue, then a game over whose
 * retry replays the level. A zero fade time covers the screen at once, and a switch enables the
 * skip by video.
 */
using TalroDor.DrawClimber;
using TalroDor.Internal;
using UnityEngine;
using Xunit;
using static Game.Host.Editor;

namespace Game.Tests
{
    /// <summary>
    /// A race's end from the start, with `touch` as the physics: the win over the ramp and its
    /// claim, the loss with its continue and retry, and the skip by video.
    /// </summary>
    public class RaceEndTests : StartTest
    {
        [Fact]
        public void AWinOverTheRampPaysTheLandingZoneFiveTimesByVideoAndTheNextLevelIsSaved()
        {
            StartAndDraw();
            WinOverTheRamp("Arrival2");
            string success = Show();
            Assert.Contains("text Title: COMPLETED!", success);
            Assert.Contains("text CoinCount: 40", success);

            // Landing in Arrival2 gives 40 coins; the five-times claim by video pays 5 × 40 = 200,
            // with the level's own count back at 0.
            commands.Run("click ClaimX5Button");
            commands.Run("wait 5");
            Assert.Contains("currency Coins: 200, 0 earned in this level", Show());
            Assert.Equal(2, GameManager.instance.currentLevel);
            Assert.Contains("text TextLevel: LEVEL 2", Show());
            // The level is still 2 after Relaunch, so it was saved.
            Relaunch();
            commands.Run("wait 2");
            Assert.Equal(2, GameManager.instance.currentLevel);
        }

        [Fact]
        public void TheArmTakenApartOverTheRampCountsTheSegmentsLeft()
        {
            StartAndDraw();
            commands.Run("wait 4");
            var player = GameManager.instance.player;
            // The arm length drawn is read before the touches, as the upper bound of the later
            // check.
            int drawn = player.GetArmsLength();
            foreach (var piece in new[] { "FinishLine", "EndGameJump", "JumpStart" })
                commands.Run("touch Player(Clone) " + piece);
            // Between two pieces taken off, the first one gone.
            commands.Run("wait 0.05");
            Assert.InRange(player.GetArmsLength(), 1, drawn - 1);
        }

        [Fact]
        public void AVideoLoadedAfterThePlainClaimBringsNoOtherClaimBack()
        {
            StartAndDraw();
            // No video is available when the win shows. One becoming available after the plain
            // claim must not bring back the video claim or No Thanks.
            CyveBex.SetRewardedVideoAvailableForTests(false);
            WinOverTheRamp("Arrival2");
            commands.Run("click ClaimButton");
            CyveBex.SetRewardedVideoAvailableForTests(true);
            string claiming = Show();
            Assert.DoesNotContain("button ClaimX5Button", claiming);
            Assert.DoesNotContain("button NoThanksButton", claiming);
            commands.Run("wait 3");
            // The plain claim pays the 40 coins once and moves to level 2.
            Assert.Contains("currency Coins: 40", Show());
            Assert.Equal(2, GameManager.instance.currentLevel);
        }

        [Fact]
        public void ALossBehindTheOpponentOffersTheContinueAndNoThanksGivesTheGameOverWhoseRetryReplaysTheLevel()
        {
            StartAndDraw();
            commands.Run("touch Opponent(Clone) FinishLine");
            // The opponent crossing first offers nothing yet; the player crossing behind it brings
            // the continue offer.
            Assert.DoesNotContain("button ContinueButton", Show());
            commands.Run("touch Player(Clone) FinishLine");
            Assert.Contains("button ContinueButton", Show());
            commands.Run("click NoContinueButton");
            commands.Run("wait 1");
            string gameOver = Show();
            Assert.Contains("text Title: FAILED!", gameOver);
            Assert.Contains("text Reason: TOO SLOW!", gameOver);

            // Retry replays level 1 with the player's finish flag cleared.
            commands.Run("click RetryButton");
            commands.Run("wait 3");
            Assert.Equal(1, GameManager.instance.currentLevel);
            Assert.False(GameManager.instance.player.hasEnteredFinishingLine);

            // On the level again, the video continues the race: the player, back at its start,
            // must cross the line again.
            StartAndDraw();
            commands.Run("touch Opponent(Clone) FinishLine");
            commands.Run("touch Player(Clone) FinishLine");
            commands.Run("click ContinueButton");
            Assert.True(GameManager.instance.gameHasStarted);
            Assert.Equal(0f, GameManager.instance.player.transform.position.x);
            Assert.DoesNotContain("text Title: FAILED!", Show());
            // Behind the opponent again, the race is lost: one continue a level.
            commands.Run("touch Player(Clone) FinishLine");
            commands.Run("wait 1");
            Assert.Contains("text Title: FAILED!", Show());
        }

        [Fact]
        public void WithNoFadeInTimeTheRetryCoversTheScreenAtOnce()
        {
            // A zero durationIn shows the Hidder panel right after the Retry click, with no wait.
            Shared<GlobalFloat>("durationIn").value = 0f;
            StartAndDraw();
            commands.Run("touch Opponent(Clone) FinishLine");
            commands.Run("touch Player(Clone) FinishLine");
            commands.Run("click NoContinueButton");
            commands.Run("wait 1");
            commands.Run("click RetryButton");
            Assert.Contains("panel Hidder", Show());
        }

        [Fact]
        public void UnderItsSwitchTheSkipByVideoSavesTheNextLevelAndLoadsIt()
        {
            // With _ABT_150_RV_SKIP_LEVEL on, SkipLevelButton is offered; after three seconds the
            // game is at level 2's start button.
            Shared<GlobalBool>("_ABT_150_RV_SKIP_LEVEL").value = true;
            commands.Run("wait 2");
            commands.Run("click SkipLevelButton");
            commands.Run("wait 3");
            Assert.Equal(2, GameManager.instance.currentLevel);
            Assert.Contains("button StartButton", Show());
        }
    }
}
