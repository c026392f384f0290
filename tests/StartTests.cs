/*
 * Drives the game from its launch through the text commands inherited from StartTest. "wait"
 * advances time, while "click", "touch" and "drag" act on named objects. Show returns the listing
 * of panels, buttons, texts and racers. Most tests start with StartAndDraw, or with a two-second
 * wait and a StartButton click. They then reach into GameManager.instance for the drawing, the
 * player and the opponent to check state directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.TestApp;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Host.Editor;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The game from its start: the level, the drawing, the race and what the start shows.
    /// </summary>
    public class StartTests : StartTest
    {
        [Fact]
        public void TheGameOpensOnItsLevelAndADragAcrossThePlaneGivesTheRacerItsArm()
        {
            commands.Run("wait 0.2");
            // At 0.2 seconds the loading page is still listed; by 1.7 seconds it has gone and the
            // start button and both racers are listed.
            Assert.Contains("panel LoadingPage", Show());
            commands.Run("wait 1.5");
            string level = Show();
            Assert.DoesNotContain("panel LoadingPage", level);
            Assert.Contains("button StartButton", level);
            Assert.Contains("racer Player(Clone)", level);
            Assert.Contains("racer Opponent(Clone)", level);

            // The click starts the game at once, with no wait, and the start button drops out of
            // the listing.
            commands.Run("click StartButton");
            Assert.True(GameManager.instance.gameHasStarted);
            Assert.DoesNotContain("button StartButton", Show());

            // The hand shows on the growing plane until the first stroke.
            var drawing = GameManager.instance.lineDrawingExtrusion;
            var hand = drawing.GetComponentInChildren<TutoAnimation>();
            commands.Run("wait 0.5");
            // Half a second after the start the hand has a non-zero scale; a second after Drag it
            // is scaled to zero.
            Assert.NotEqual(Vector3.zero, hand.transform.localScale);
            commands.Run(Drag);
            commands.Run("wait 1");
            Assert.Equal(Vector3.zero, hand.transform.localScale);
            var player = GameManager.instance.player;
            // All six points of Drag fall on the plane, so the drawing keeps all six.
            Assert.Equal(6, drawing.pointList.Count);
            Assert.True(player.GetArmsLength() > 0);
            // The racer read the plane's size while it was shown: its motor's numbers are finite.
            var motor = player.GetComponentInChildren<HingeJoint>().motor;
            Assert.True(motor.targetVelocity > 100f && float.IsFinite(motor.force) && motor.force > 0f);
            // The opponent drew one of its drawings at the start.
            Assert.True(GameManager.instance.opponent.GetArmsLength() > 0);
            // One drag is one drawing of the level.
            drawing.OnLevelCompleted(1, true, 0);
            // The last Draw_Count event must report 1 for the single drag.
            Assert.Equal(1, CyveBex.CustomEvents.Last(e => e.name == "Draw_Count").parameters["Count"]);
        }

        [Fact]
        public void ADragOutsideTheDrawingPlaneDrawsNothing()
        {
            commands.Run("wait 2");
            commands.Run("click StartButton");
            // These y values of 100 to 200 lie below Drag's 700 to 850, off the plane, so no point
            // is recorded and the arm stays at length zero.
            commands.Run("drag 300,100 400,150 500,200 600,150");
            commands.Run("wait 1");
            Assert.Empty(GameManager.instance.lineDrawingExtrusion.pointList);
            Assert.Equal(0, GameManager.instance.player.GetArmsLength());
        }

        [Fact]
        public void ThePlayersCheckpointShowsItsFlagAndTheRacerFallenBelowComesBackThereAndThePiecesActOnATouch()
        {
            StartAndDraw();
            var player = GameManager.instance.player;
            // A touch on the checkpoint must show the "Checkpoint!" text and raise the flag at
            // full scale.
            commands.Run("touch Player(Clone) CheckPoint");
            Assert.Contains("text TextComboCount: Checkpoint!", Show());
            var flag = player.transform.parent.GetComponentInChildren<CheckPoint>().flag;
            Assert.True(flag.gameObject.activeSelf);
            Assert.Equal(Vector3.one, flag.transformToAnimate.localScale);

            // Dropping the racer to y -50 counts as a fall; half a second later it must be back at
            // x 20.
            player.transform.position = new Vector3(30f, -50f, 0f);
            commands.Run("wait 0.5");
            // Back at the checkpoint, lifted by the respawn's cast radius, without the arm it fell with.
            Assert.Equal(20f, player.transform.position.x);
            Assert.InRange(player.transform.position.y, 6f, 8f);
            Assert.Equal(0, player.GetArmsLength());

            // The elevator carries the racer to x 80, to three decimals, and above y 1.5, within
            // one second.
            commands.Run("touch Player(Clone) Elevator");
            commands.Run("wait 1");
            Assert.Equal(80f, player.transform.position.x, 3);
            Assert.True(player.transform.position.y > 1.5f);
        }

        [Fact]
        public void ADiamondTakenAndEnabledAgainCanBeTakenAgain()
        {
            StartAndDraw();
            var player = GameManager.instance.player;
            var diamond = player.transform.parent.GetComponentInChildren<DiamondContainer>();
            commands.Run("touch Player(Clone) Diamond");
            // After 4.5 seconds the taken diamond has deactivated; once re-enabled, a new contact
            // with the player's collider must be accepted.
            commands.Run("wait 4.5");
            Assert.False(diamond.gameObject.activeSelf);
            diamond.gameObject.SetActive(true);
            Assert.True(Physics.BeginContact(player.GetComponentInChildren<Collider>(), diamond.col));
        }

        [Fact]
        public void ADrawingAfterARespawnDoesNotGiveBackTheMomentumOfTheArmBeforeTheFall()
        {
            StartAndDraw();
            commands.Run("wait 1");
            // The racer spinning (nothing but the physics changes that): a redraw keeps the spin.
            var body = GameManager.instance.player.GetComponent<Rigidbody>();
            // The spin is set on the body directly, and the redraw right after it must leave the z
            // spin at 3.
            body.angularVelocity = new Vector3(0f, 0f, 3f);
            commands.Run(Drag);
            commands.Run("wait 1");
            Assert.Equal(3f, body.angularVelocity.z, 3);

            // After a fall and respawn, the next drawing must start from zero spin instead of
            // restoring the spin from before the fall.
            GameManager.instance.player.transform.position = new Vector3(30f, -50f, 0f);
            commands.Run("wait 0.5");
            commands.Run(Drag);
            commands.Run("wait 1");
            Assert.Equal(0f, body.angularVelocity.z, 3);
        }

        [Fact]
        public void AnArmOfOneNodeLeavesTheRacersMassesFinite()
        {
            commands.Run("wait 2");
            commands.Run("click StartButton");
            var player = GameManager.instance.player;
            // BuildSpline gets a single point, giving a one-node arm; the racer's and the arm's
            // masses must still be finite.
            player.CreateNewArms(GameManager.instance.lineDrawingExtrusion.BuildSpline(new List<Vector3> { new Vector3(0f, 2f, 0f) }));
            Assert.True(float.IsFinite(player.GetComponent<Rigidbody>().mass));
            Assert.True(float.IsFinite(player.GetComponentInChildren<Arm>().rigidBody.mass));
        }

        [Fact]
        public void TheLevelColoursItsMaterialsPastAnEntryWithoutMaterialAndTheTestAppsSliderKeepsThePlanesDepth()
        {
            var ground = new Material(Shader.Find("Standard"));
            var colors = Shared<ColorManager>("ColorManager");
            // Only "Ground" has a colour, and its material list starts with an AAMaterial built
            // without a material, ahead of the real one.
            colors.levelColors = new List<IColorManager.LevelColors>
            {
                new IColorManager.LevelColors(new IColorManager.StringColorDictionary { ["Ground"] = Color.red })
            };
            colors.dicoKeyMat = new Dictionary<string, List<IColorManager.AAMaterial>>
            {
                ["Ground"] = new List<IColorManager.AAMaterial> { new IColorManager.AAMaterial(), new IColorManager.AAMaterial(ground) }
            };
            commands.Run("wait 2");
            // Two seconds in, the real material has turned red and the start button is listed, so
            // the entry without a material did not stop the colouring or the load.
            Assert.Equal(Color.red, ground.color);
            Assert.Contains("button StartButton", Show());

            // The creative test app's X slider, on the plane 5 units in front of the camera.
            var creative = new GameObject("CreativeTest").AddComponent<CreativeTest>();
            creative.lindeDrawingExtrusion = GameManager.instance.lineDrawingExtrusion;
            creative.playerWebCamSnapShot = new GameObject("SnapShot").AddComponent<RectTransform>();
            // Moving the slider to 0.6 must leave the plane's depth, its local z, at 5.
            creative.ChangePlanePosX(0.6f);
            Assert.Equal(5f, creative.lindeDrawingExtrusion.drawingPlane.localPosition.z);
        }

        [Fact]
        public void TheSecondDrawingsCongratulationShowsAfterTheFirstHasFaded()
        {
            StartAndDraw();
            commands.Run("wait 1");
            commands.Run(Drag);
            // Only 0.05 seconds after the second drag, the combo text must be fully opaque, not
            // still faded by the first congratulation.
            commands.Run("wait 0.05");
            var congrats = Object.FindObjectsOfType<Text>().First(t => t.name == "TextComboCount");
            Assert.Equal(1f, congrats.color.a);
        }

        [Fact]
        public void AReloadOfTheLevelKeepsTheDiamondsAndCallsNoDestroyedStartButton()
        {
            commands.Run("wait 2");
            // One diamond is added before the reload, and the listing must still show 1 a second
            // after it.
            IMenuManager.Add1Diamond();
            AASceneManager.ReLoadScene();
            commands.Run("wait 1");
            Assert.Contains("text TextDiamond: 1", Show());
            // Reads SceneManager's private static activeSceneChanged delegate by reflection. No
            // handler may target a UIButtonStart that Unity reports as destroyed, where == null
            // holds.
            var handlers = (Delegate)typeof(SceneManager).GetField("activeSceneChanged", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.DoesNotContain(handlers.GetInvocationList(), h => h.Target is UIButtonStart button && button == null);
        }

        [Fact]
        public void AButtonOfAHiddenPanelIsNotListedUntilThePanelShows()
        {
            commands.Run("wait 2");
            var gameOver = Object.FindObjectOfType<UIPanelGameOver>().container;
            // The button is added under the game-over container while it is hidden; only after the
            // container's own Show is it listed.
            var retry = new GameObject("RetryButton", typeof(RectTransform), typeof(Image), typeof(Button));
            retry.transform.SetParent(gameOver.transform, false);
            Assert.DoesNotContain("button RetryButton", Show());
            gameOver.Show();
            Assert.Contains("button RetryButton", Show());
        }

        [Fact]
        public void AWaitKeepsThePhonesPaceSoAQueuedTaskComesDueInItsTime()
        {
            bool ran = false;
            // With realTime on, the task due at 0.5 seconds has not run after 0.3 seconds and has
            // run by 0.6; the finally turns realTime off so later tests run without it.
            EngineLoop.realTime = true;
            try
            {
                GlobalTaskQueue.AddTask(() => ran = true, 0.5f);
                commands.Run("wait 0.3");
                Assert.False(ran);
                commands.Run("wait 0.3");
                Assert.True(ran);
            }
            finally
            {
                EngineLoop.realTime = false;
            }
        }
    }
}
