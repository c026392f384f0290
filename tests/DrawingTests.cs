using System.Collections.Generic;
using System.Linq;
using HedgehogTeam.EasyTouch;
using TalroDor.DrawClimber;
using TalroDor.DrawClimber.Upgrade;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Drawing a leg: a finger dragged across the drawing plane, seen through the camera, makes a
    /// line on the plane, and on release a smoothed spline with a bent mesh along it.
    /// </summary>
    public class DrawingTests : EngineTest
    {
        /// <summary>The arm's segment: a cube half a unit long and 0.2 thick.</summary>
        const float segmentLength = 0.5f, segmentThickness = 0.2f;

        readonly List<Spline> meshesCreated = new List<Spline>();
        GameObject armSegment;
        Camera camera;
        AALineDrawingExtrusion drawing;

        public DrawingTests()
        {
            armSegment = EngineLoop.Prefab(() =>
            {
                var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                cube.transform.localScale = new Vector3(segmentLength, segmentThickness, segmentThickness);
                return cube;
            });
            EngineLoop.AddScene(2, "Game", BuildScene);
            SceneManager.LoadScene(2);
            // The A/B switches publish their instance two frames after their Start.
            EngineLoop.Run(0.1f);

            // As DrawingManager.Init and StartDrawing do.
            drawing.SetMeshCreatedCallback(meshesCreated.Add);
            drawing.ShowDrawingPlane(false);
            drawing.StartDrawing();
        }

        /// <summary>
        /// The persistent parts of the boot that the drawing reaches (pools, A/B switches, menu),
        /// the camera, and the drawing rig in front of it: a plane 6 wide and 8 high at z = 0.
        /// </summary>
        void BuildScene()
        {
            camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.transform.position = new Vector3(0f, 0f, -10f);

            var pools = new GameObject("Pools").AddComponent<AAPoolManager>();
            pools.splinePrefab = SplinePrefab();
            pools.meshBenderPrefab = EngineLoop.Prefab(() => new GameObject("MeshBender", typeof(MeshBender))).GetComponent<MeshBender>();
            pools.SplineMeshColliderContainer = EngineLoop.Prefab(() =>
            {
                var go = new GameObject("MeshCollider");
                go.AddComponent<SplineMeshColliderContainer>().meshCollider = go.AddComponent<MeshCollider>();
                return go;
            }).GetComponent<SplineMeshColliderContainer>();
            pools.textScoreInGamePrefab = EngineLoop.Prefab(() => new GameObject("TextScore", typeof(ITextScoreInGame))).GetComponent<ITextScoreInGame>();
            pools.deathFXPrefab = FX("DeathFX");
            pools.boostFXPrefab = FX("BoostFX");
            pools.CoinCollectedFXPrefab = FX("CoinCollectedFX");

            new GameObject("ABTestHandler").AddComponent<ABTestHandler>();

            // The persistent menu, reduced to the old-device flag that the congrats text reads;
            // its Awake wants the whole menu, so it is handed in as the instance DOAwake sets.
            var menuObject = new GameObject("MenuManager");
            menuObject.SetActive(false);
            var menu = menuObject.AddComponent<IMenuManager>();
            Set(menu, "isOldDevice", Asset<GlobalBool>("isOldDevice"));
            SetStatic(typeof(IMenuManager), "instance", menu);

            var plane = new GameObject("DrawingPlane") { layer = 8 };
            plane.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
            var planeCollider = plane.AddComponent<BoxCollider>();
            planeCollider.size = new Vector3(6f, 0.1f, 8f);

            var rig = new GameObject("LineDrawing");
            var sceneSpline = new GameObject("Spline", typeof(MeshAlongSplineV2), typeof(SplineSmoother));
            sceneSpline.transform.SetParent(rig.transform, false);
            var line = new GameObject("Line").AddComponent<LineRenderer>();
            line.transform.SetParent(rig.transform, false);

            drawing = rig.AddComponent<AALineDrawingExtrusion>();
            drawing.camera = camera;
            drawing.spline = sceneSpline.GetComponent<Spline>();
            drawing.meshAlongSpline = sceneSpline.GetComponent<MeshAlongSplineV2>();
            drawing.splinePrefab = pools.splinePrefab;
            drawing.lineRenderer = line;
            drawing.drawingPlane = plane.transform;
            drawing.planeCollider = planeCollider;
            drawing.duplicateSpline = true;
            Set(drawing, "armUpgradePack", ArmUpgradePack());
            Set(drawing, "ink_value_to_use", Asset<GlobalFloat>("INK_VALUE_TO_USE"));
            Set(drawing, "meshCreatedEvent", Asset<AAGameEvent>("OnMeshCreated"));
            Set(drawing, "startDrawingEvent", Asset<AAGameEvent>("OnStartDrawing"));
            Set(drawing, "stopDrawingEvent", Asset<AAGameEvent>("OnStopDrawing"));
            Set(drawing, "drawingEvent", Asset<AAGameEvent>("OnDrawing"));
            Set(drawing, "drawingPointWithoutInkEvent", Asset<AAGameEventVector3>("OnDrawingPointWithoutInk"));
        }

        Spline SplinePrefab()
        {
            return EngineLoop.Prefab(() =>
            {
                var go = new GameObject("Arm Spline", typeof(MeshAlongSplineV2), typeof(SplineSmoother));
                go.GetComponent<MeshAlongSplineV2>().meshPrefab = new List<GameObject> { armSegment };
                return go;
            }).GetComponent<Spline>();
        }

        TimedFXPoolObject FX(string name)
        {
            return EngineLoop.Prefab(() => new GameObject(name, typeof(TimedFXPoolObject))).GetComponent<TimedFXPoolObject>();
        }

        ArmUpgradePack ArmUpgradePack()
        {
            var pack = Asset<ArmUpgradePack>("ArmUpgradePack");
            var skin = new ElementSkinUpgrade();
            skin.armsGameObjects.Add(armSegment);
            Set(pack, "elements", new List<ElementSkinUpgrade> { skin });
            return pack;
        }

        // The finger on the phone: EasyTouch gets the touch and, as Unity does with touches, the
        // mouse follows it. Each call is one frame.

        Vector2 Pixel(Vector3 world) { return camera.WorldToScreenPoint(world); }

        void Touch(Vector3 world)
        {
            Input.Press(Pixel(world));
            EasyTouch.Press(Pixel(world));
            EngineLoop.Step();
        }

        void MoveTo(Vector3 world)
        {
            Input.Move(Pixel(world));
            EasyTouch.Move(Pixel(world));
            EngineLoop.Step();
        }

        void Lift()
        {
            Input.Release();
            EasyTouch.Release();
            EngineLoop.Step();
        }

        /// <summary>Points every step along the polyline through the corners, on the plane z = 0.</summary>
        static List<Vector3> Path(float step, params Vector2[] corners)
        {
            var points = new List<Vector3> { corners[0] };
            for (int c = 1; c < corners.Length; c++)
            {
                int count = Mathf.RoundToInt((corners[c] - corners[c - 1]).magnitude / step);
                for (int i = 1; i <= count; i++)
                    points.Add(Vector2.Lerp(corners[c - 1], corners[c], (float)i / count));
            }
            return points;
        }

        /// <summary>The distance seen from the camera: in x and y.</summary>
        static float DistanceAcross(Vector3 a, Vector3 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y).magnitude;
        }

        static float PolylineLength(List<Vector3> points)
        {
            float length = 0f;
            for (int i = 1; i < points.Count; i++)
                length += (points[i] - points[i - 1]).magnitude;
            return length;
        }

        [Fact]
        public void ADragAcrossThePlaneDrawsALineThenASmoothedSplineWhoseMeshSegmentsFollowIt()
        {
            var path = Path(0.2f, new Vector2(-1f, 1f), new Vector2(0f, -0.5f), new Vector2(1f, 1f));
            Touch(path[0]);
            foreach (var point in path.Skip(1))
                MoveTo(point);

            // One point per touch point, on the plane where the finger is seen (the first one on
            // the plane's face, the others on its middle), and the line shows them lifted a little
            // towards the camera.
            var points = drawing.pointList;
            Assert.Equal(path.Count, points.Count);
            var line = drawing.lineRenderer;
            Assert.True(line.gameObject.activeSelf);
            var positions = new Vector3[line.positionCount];
            line.GetPositions(positions);
            Assert.Equal(path.Count, positions.Length);
            Vector3 lift = drawing.planeCollider.transform.up * drawing.lineNormalShift;
            for (int i = 0; i < path.Count; i++)
            {
                Assert.True((Pixel(points[i]) - Pixel(path[i])).magnitude < 0.01f);
                Assert.InRange(points[i].z, -0.051f, 0f);
                Assert.True((positions[i] - (points[i] + lift)).magnitude < 1e-5f);
            }
            Assert.Empty(meshesCreated);

            Lift();
            var spline = Assert.Single(meshesCreated);
            Assert.False(line.gameObject.activeSelf);

            // The spline runs through the drawn points, a little in front of the plane.
            Assert.Equal(path.Count, spline.nodes.Count);
            for (int i = 0; i < path.Count; i++)
            {
                Vector3 node = spline.transform.TransformPoint(spline.nodes[i].Position);
                Assert.True(DistanceAcross(points[i], node) < 1e-4f);
                Assert.InRange(node.z, -0.3f, -0.15f);
            }
            // Smoothed: each middle node's handle runs along the line from its previous node to its
            // next one.
            for (int i = 1; i < spline.nodes.Count - 1; i++)
            {
                Vector3 handle = spline.nodes[i].Direction - spline.nodes[i].Position;
                Vector3 across = spline.nodes[i + 1].Position - spline.nodes[i - 1].Position;
                Assert.True(handle.magnitude > 0.01f);
                Assert.True(Vector3.Cross(handle.normalized, across.normalized).magnitude < 1e-3f && Vector3.Dot(handle, across) > 0f);
            }

            // The mesh: one bent cube after another along the spline, each vertex at the cube's
            // corner distance from the spline point it belongs to, square to the spline there.
            var benders = spline.GetComponentsInChildren<MeshBender>();
            Assert.Equal((int)(spline.Length / segmentLength), benders.Length);
            Vector3[] cube = armSegment.GetComponent<MeshFilter>().sharedMesh.vertices;
            float corner = Mathf.Sqrt(2f) * segmentThickness / 2f;
            for (int b = 0; b < benders.Length; b++)
            {
                Vector3[] bent = benders[b].result.vertices;
                Assert.Equal(cube.Length, bent.Length);
                for (int v = 0; v < cube.Length; v++)
                {
                    CurveSample sample = spline.GetSampleAtDistance((b + cube[v].x + 0.5f) * segmentLength);
                    Vector3 offset = bent[v] - sample.location;
                    Assert.True(Mathf.Abs(offset.magnitude - corner) < 1e-3f);
                    Assert.True(Mathf.Abs(Vector3.Dot(offset, sample.tangent)) < 1e-3f);
                }
            }

            // A frame later the colliders have the bent meshes: a touch on the line meets the arm.
            EngineLoop.Step();
            foreach (var bender in benders)
                Assert.Same(bender.result, bender.GetComponentInChildren<SplineMeshColliderContainer>().sharedMesh);
            Assert.True(Physics.Raycast(camera.ScreenPointToRay(Pixel(path[4])), out RaycastHit hit, 100f));
            Assert.Contains(hit.collider.GetComponent<SplineMeshColliderContainer>(), spline.GetComponentsInChildren<SplineMeshColliderContainer>());
            Assert.Single(meshesCreated);
        }

        [Fact]
        public void AnArmShapeInitialisedWithItsDefaultsBendsItsSplineThroughAStoredShape()
        {
            var list = Asset<SOArmList>("ArmList");
            list.armShapeList = new List<ArmShapeList> { new ArmShapeList { vector3List = Path(0.5f, Vector2.zero, new Vector2(2f, 1f)) } };
            var shape = Object.Instantiate(EngineLoop.Prefab(() => new GameObject("ArmShape", typeof(ArmShape)))).GetComponent<ArmShape>();
            shape.ArmList = list;
            shape.spline = Object.Instantiate(SplinePrefab(), shape.transform);
            shape.meshAlongSpline = shape.spline.GetComponent<MeshAlongSplineV2>();
            shape.splineSmoother = shape.spline.GetComponent<SplineSmoother>();
            shape.Init();
            Assert.Equal(list.armShapeList[0].vector3List.Count, shape.spline.nodes.Count);
            Assert.NotEmpty(shape.spline.GetComponentsInChildren<MeshBender>());
        }

        [Fact]
        public void ADragThatStartsOutsideThePlaneDrawsNothing()
        {
            Touch(new Vector3(0f, 5f, 0f));
            foreach (var point in Path(0.25f, new Vector2(0f, 5f), new Vector2(1f, 2f), new Vector2(1f, 0f)).Skip(1))
                MoveTo(point);
            Lift();
            EngineLoop.Step();

            Assert.False(drawing.lineRenderer.gameObject.activeSelf);
            Assert.Empty(drawing.pointList);
            Assert.Empty(meshesCreated);
            Assert.Single(drawing.GetComponentsInChildren<Spline>(true));
        }

        [Fact]
        public void ALineStopsGrowingAtMaxLineLengthAndItsArmIsMadeThere()
        {
            var path = Path(0.25f, new Vector2(-2f, -3f), new Vector2(-2f, 3f), new Vector2(2f, 3f));
            Touch(path[0]);
            int moves = 1;
            while (meshesCreated.Count == 0)
                MoveTo(path[moves++]);

            // Made at the cap, before the finger is lifted, from a line exactly maxLineLength long.
            int count = drawing.pointList.Count;
            Assert.Equal(drawing.maxLineLength, PolylineLength(drawing.pointList), 3);
            Assert.Equal(count, meshesCreated[0].nodes.Count);

            foreach (var point in path.Skip(moves))
                MoveTo(point);
            Lift();
            EngineLoop.Step();
            Assert.Equal(count, drawing.pointList.Count);
            Assert.Single(meshesCreated);
        }
    }
}
