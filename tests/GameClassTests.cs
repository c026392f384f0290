using System.Collections.Generic;
using System.Linq;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Spline;
using TalroDor.SloMoBoy;
using TalroDor.SymmetryDrawing;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameClassTests : EngineTest
    {
        /// <summary>A spline through the points, straight between them (each handle on its node).</summary>
        static Spline Line(params Vector3[] points)
        {
            var spline = new GameObject("Spline").AddComponent<Spline>();
            foreach (var point in points)
                spline.AddNode(new SplineNode(point, point));
            return spline;
        }

        [Fact]
        public void ADrawingOfTheReferenceShapePassesWhereverAndHoweverBigItIsDrawnAndAStraightLineFails()
        {
            var comparer = new GameObject("Comparer").AddComponent<SplineComparer>();
            int passed = 0, failed = 0;
            comparer.OnPassed.AddListener(() => passed++);
            comparer.OnFailed.AddListener(() => failed++);
            // A U of side 4: down the left side, along the bottom, up the right.
            comparer.ReferenceSpline = Line(new Vector3(0, 4, 0), Vector3.zero, new Vector3(4, 0, 0), new Vector3(4, 4, 0));

            comparer.ComparedSpline = comparer.ReferenceSpline;
            Assert.True(comparer.Compare());
            // The same U drawn twice as big, elsewhere, and from its other end.
            comparer.ComparedSpline = Line(new Vector3(18, 18, 0), new Vector3(18, 10, 0), new Vector3(10, 10, 0), new Vector3(10, 18, 0));
            Assert.True(comparer.Compare());
            comparer.ComparedSpline = Line(Vector3.zero, new Vector3(12, 0, 0));
            Assert.False(comparer.Compare());
            // Each Compare raises exactly one of the two events: two passes and one failure.
            Assert.Equal((2, 1), (passed, failed));
        }

        [Fact]
        public void EveryLaunchEaseStartsAtTheStartAndEndsAtTheEnd()
        {
            // PathLauncher's rabbit runs its whole path under any ease chosen in the Inspector.
            foreach (EaseType ease in System.Enum.GetValues(typeof(EaseType)))
            {
                // Checked to 4 decimals, from 2 at t = 0 to 7 at t = 1.
                Assert.Equal(2f, Easing.Ease(ease, 2f, 7f, 0f), 4);
                Assert.Equal(7f, Easing.Ease(ease, 2f, 7f, 1f), 4);
            }
            // QuadIn at half way: 10 x 0.5² = 2.5.
            Assert.Equal(2.5f, Easing.Ease(EaseType.QuadIn, 0f, 10f, 0.5f), 4);
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            // Positions are compared within 1e-4 of each other.
            Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);
        }

        [Fact]
        public void TheEndingFollowsTheABSwitchesWhileTheHandlerIsPublished()
        {
            // Resets the handler's statics so it publishes itself afresh in this test.
            SetStatic(typeof(ABTestHandler), "instance", null);
            SetStatic(typeof(ABTestHandler), "isInit", false);
            var handler = new GameObject("ABTestHandler").AddComponent<ABTestHandler>();
            Assert.Equal(EndGameType.None, EndGameSelector.GetCurrentEnding());

            // ABTestHandler publishes itself two frames after Start; ENDGAME_JUMP is the switch on.
            EngineLoop.Run(0.1f);
            Assert.Same(handler, ABTestHandler.instance);
            Assert.Equal(EndGameType.Jump, EndGameSelector.GetCurrentEnding());

            // A racer stopped while the scene is torn down, after the handler, stops at the line.
            Object.Destroy(handler.gameObject);
            EngineLoop.Step();
            // Once the handler is gone, the ending falls back to None.
            Assert.Equal(EndGameType.None, EndGameSelector.GetCurrentEnding());
        }

        [Fact]
        public void APartRunsFromItsPointToTheNextAndHandsItsSegmentOn()
        {
            var first = new GameObject("Part1").AddComponent<TreadmillPart>();
            var last = new GameObject("Part2").AddComponent<TreadmillPart>();
            Vector3 a = new Vector3(0, 0, 0), b = new Vector3(2, 1, 0), c = new Vector3(4, 0, 0);
            // As Treadmill.Build passes them for a forward treadmill: no point before the first.
            first.Init(null, 0f, 0f, null, a, b, c, Vector3.one, Quaternion.identity);
            last.Init(null, 0f, 0f, a, b, c, null, Vector3.one, Quaternion.identity);

            Near(a, first.GetCurvePosition(0f));
            Near(b, first.GetCurvePosition(1f));
            Near(b, last.GetCurvePosition(0f));
            Near(c, last.GetCurvePosition(1f));
            // The tangent points along the part's run from a to b.
            Assert.True(Vector3.Dot(first.GetTangent(0.5f), b - a) > 0f);

            // A cycle of the belt: the first object takes the next segment on.
            first.CopyPart(last);
            Near(b, first.GetCurvePosition(0f));
            Near(c, first.GetCurvePosition(1f));
        }

        /// <summary>A curve through the points, straight between them (each handle on its node), woken with its nodes.</summary>
        static BezierCurve Curve(params Vector3[] points)
        {
            var curve = new GameObject("Curve");
            foreach (var point in points)
            {
                var node = new GameObject("Node");
                node.transform.SetParent(curve.transform, false);
                node.transform.localPosition = point;
                // The control child exists before BezierNode is added, and the curve comes last,
                // so each wakes with its children in place.
                new GameObject("Control", typeof(BezierControlNode)).transform.SetParent(node.transform, false);
                node.AddComponent<BezierNode>();
            }
            return curve.AddComponent<BezierCurve>();
        }

        [Fact]
        public void ACurveOfOneNodeGivesThatPoint()
        {
            // One node, whatever the step, gives exactly that point.
            Assert.Equal(new List<Vector3> { new Vector3(1, 2, 0) }, Curve(new Vector3(1, 2, 0)).CurveExtract(0.2f));
        }

        [Fact]
        public void AStretchedCurveWhoseFirstSegmentIsShorterThanAStepStillSamplesTheRest()
        {
            // The first segment, 0.05 long, is a quarter of the 0.2 step; the remaining 1.95 must
            // still give points, all finite.
            var points = Curve(Vector3.zero, new Vector3(0.05f, 0, 0), new Vector3(2, 0, 0)).CurveExtract(0.2f, true);
            Assert.True(points.Count > 5);
            Assert.All(points, p => Assert.True(float.IsFinite(p.x), p.ToString()));
        }

        [Fact]
        public void AStartEndTreadmillLaysItsStartPartThenItsMiddlePartsThenItsEndPart()
        {
            var treadmill = new GameObject("Treadmill").AddComponent<Treadmill>();
            treadmill.bezierCurve = Curve(Vector3.zero, new Vector3(8, 0, 0));
            treadmill.prefabMode = PREFAB_MODE.STARTEND;
            treadmill.meshPrefab = new List<GameObject>();
            foreach (var name in new[] { "Start", "Middle", "End" })
                treadmill.meshPrefab.Add(EngineLoop.Prefab(() => new GameObject(name)));
            EngineLoop.Step();

            // Inactive parts included, so every laid part is counted.
            var parts = treadmill.GetComponentsInChildren<TreadmillPart>(true).Select(p => p.name).ToList();
            Assert.Equal("Start(Clone)", parts.First());
            Assert.Equal("End(Clone)", parts.Last());
            // Every part between the first and the last is a middle one.
            Assert.Equal(parts.Count - 2, parts.Count(n => n == "Middle(Clone)"));
        }

        [Fact]
        public void TheNightModeButtonSwitchesTheModeAndItsImages()
        {
            var button = new GameObject("ButtonNightMode").AddComponent<ButtonNightMode>();
            button.imageNight = new GameObject("Night");
            button.imageSun = new GameObject("Sun");
            EngineLoop.Step();
            button.OnClickedNightMode();
            // isNightMode is static, so its value outlives this button.
            Assert.True(ButtonNightMode.isNightMode);
            // With night mode on, the sun image shows and the night one hides.
            Assert.True(button.imageSun.activeSelf);
            Assert.False(button.imageNight.activeSelf);
        }

        [Fact]
        public void TheLevelManagerHandsOutTheLevelsInOrderWithABonusLevelAtItsFrequency()
        {
            LevelInterface Level(string name) => EngineLoop.Prefab(() => new GameObject(name, typeof(Level))).GetComponent<Level>();
            var manager = Asset<LevelManager>("LevelManager");
            var frequency = Asset<GlobalInt>("levelBonusFrequency");
            frequency.value = 3;
            Set(manager, "levelBonusFrequency", frequency);
            var list = new LEVELS();
            list.levels.AddRange(new[] { Level("A"), Level("B"), Level("C") });
            list.levelBonus.Add(Level("Bonus"));
            manager.dicLevels.Add("LEVEL_VARIATIONS", list);
            // INIT before the first GetLevel; the levels are then read through SOSingleton's
            // instance.
            manager.INIT();

            var played = new List<string>();
            for (int level = 1; level <= 7; level++)
                played.Add(SOSingleton<LevelManagerInterface>.instance.GetLevel(level, "LEVEL_VARIATIONS").name);
            // Every third level, 3 and 6, is the bonus; the others cycle on without skipping: 1 A,
            // 2 B, 4 C, 5 A, 7 B.
            Assert.Equal(new[] { "A", "B", "Bonus", "C", "A", "Bonus", "B" }, played);
        }
    }
}
