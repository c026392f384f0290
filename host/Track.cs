/*
 * Builds one test level as a scene hierarchy. Build makes the Level root with its start and key
 * markers and a ground box, then calls one builder per piece; each builder places a child at a
 * fixed x through Piece and fills the component's fields directly or through Set. The shared
 * helpers give the pieces their trigger boxes, cube art and Bezier curves. Pieces that step with
 * physics subscribe to a shared event asset, and the root goes through FillAll before it is
 * returned.
 */
using System.Collections.Generic;
using Raltato;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.SymmetryDrawing;
using UnityEngine;
using static Game.Host.Editor;

namespace Game.Host
{
    /// <summary>
    /// The level's track, one of each piece the racer's code acts on, left to right along the
    /// ground: the checkpoint, a diamond, the water, the treadmill, the launcher with its spring,
    /// the breakable crates, the coin button, the chain bridge, the elevator, the rolling wheel and
    /// the falling rocks. Missing art is a cube.
    /// </summary>
    public static class Track
    {
        public static GameObject Build()
        {
            var level = new GameObject("Level 1");
            // The Start child is created inside the Set call, so the next line finds it by name to
            // place it one unit above the ground's top face.
            level.AddComponent<Level>().Set("startPosition", level.Child("Start").transform);
            level.transform.Find("Start").localPosition = new Vector3(0f, 1f, 0f);
            level.GetComponent<Level>().keyPosition = level.Child("KeyPosition").transform;
            level.GetComponent<Level>().keyPosition.localPosition = new Vector3(15f, 1f, 0f);
            // Centered at x 50 and 120 wide, the ground spans x -10 to 110, and with its center at
            // y -0.5 and height 1 its top face lies at y 0.
            var ground = level.Child("Ground", typeof(BoxCollider));
            ground.layer = LayerMask.NameToLayer("Ground");
            ground.transform.localPosition = new Vector3(50f, -0.5f, 0f);
            ground.GetComponent<BoxCollider>().size = new Vector3(120f, 1f, 4f);

            // The call order only sets the children's sibling order; each piece's place comes from
            // the x given to Piece, from 2 for the water to 112 for the end jump.
            Water(level);
            CheckPoint(level);
            Diamond(level);
            Treadmill(level);
            PathLauncher(level);
            Crates(level);
            Piece(level, "CoinButton", 65f, typeof(BoxCollider), typeof(CoinButtonScript));
            Chain(level);
            Elevator(level);
            RollingWheel(level);
            FallingRocks(level);
            // The finish line sits at x 110, the ground's right edge, and its collider is added
            // after Piece so it can be made a trigger.
            Piece(level, "FinishLine", 110f, typeof(FinishLine)).AddComponent<BoxCollider>().isTrigger = true;
            EndJump(level);
            return level.FillAll();
        }

        /// <summary>
        /// Every piece sits at y 0.5, half a unit above the ground's top, so a unit cube at its
        /// origin rests on the ground.
        /// </summary>
        static GameObject Piece(GameObject level, string name, float x, params System.Type[] components)
        {
            var go = level.Child(name, components);
            go.transform.localPosition = new Vector3(x, 0.5f, 0f);
            return go;
        }

        /// <summary>
        /// The size is in the object's local units, so its scale multiplies it. For example, the
        /// water's y scale of 20 turns a 0.2-high box into 4 units.
        /// </summary>
        static BoxCollider Trigger(GameObject go, Vector3 size)
        {
            var box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            return box;
        }

        static GameObject Cube(GameObject parent, string name, Vector3 localPosition)
        {
            // CreatePrimitive also adds a MeshRenderer and a BoxCollider; the landing blocks read
            // that renderer, and the gem's Trigger call works on that collider.
            var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            cube.name = name;
            // With worldPositionStays false, the localPosition set next is measured from the
            // parent, not the world origin.
            cube.transform.SetParent(parent.transform, false);
            cube.transform.localPosition = localPosition;
            return cube;
        }

        /// <summary>A curve through the points, each node with its control point on it, as the Inspector holds it.</summary>
        static BezierCurve Curve(GameObject parent, params Vector3[] points)
        {
            var curve = parent.Child("Curve").AddComponent<BezierCurve>();
            curve.bezierNodes = new BezierNode[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                var node = curve.gameObject.Child("Node " + i);
                node.transform.localPosition = points[i];
                curve.bezierNodes[i] = node.AddComponent<BezierNode>();
                // Both handles are the same child at the node's own position, so each node's
                // tangents have zero length.
                curve.bezierNodes[i].controlPointStart = curve.bezierNodes[i].controlPointEnd = node.Child("Control").AddComponent<BezierControlNode>();
            }
            return curve;
        }

        /// <summary>The piece's update on the game's fixed step (soFixedUpdateEvent), raised while the run goes on.</summary>
        static void OnFixedStep(GameObject go, UnityEngine.Events.UnityAction call)
        {
            go.Listen(Shared<AAGameEvent>("soFixedUpdateEvent"), call);
        }

        static void CheckPoint(GameObject level)
        {
            var go = Piece(level, "CheckPoint", 20f, typeof(CheckPoint));
            Trigger(go, new Vector3(1f, 10f, 4f));
            var flag = go.Child("Flag");
            // The flag starts hidden, and the checkpoint gets it through its flag field below.
            flag.SetActive(false);
            var component = flag.AddComponent<Flag>();
            component.rotationShowned = 90f;
            // The cloth cube sits one unit above the flag's origin and is the transform the Flag
            // animates.
            component.transformToAnimate = Cube(flag, "Cloth", Vector3.up).transform;
            go.GetComponent<CheckPoint>().flag = component;
        }

        static void Diamond(GameObject level)
        {
            var go = Piece(level, "Diamond", 25f, typeof(DiamondContainer));
            var diamond = go.GetComponent<DiamondContainer>();
            diamond.parent = go.Child("Anchor").transform;
            diamond.t = Cube(go, "Gem", Vector3.zero).transform;
            // The gem's trigger is the cube's own collider, kept at one unit to match its mesh.
            diamond.col = Trigger(diamond.t.gameObject, Vector3.one);
            diamond.t.gameObject.AddComponent<DiamondCollisionListener>().diamondContainer = diamond;
        }

        static void Water(GameObject level)
        {
            // At the start, where the racer stands: the racer is pushed only while inside it. Its
            // height is a scale, which its own tide animation eases.
            var water = Piece(level, "Water", 2f, typeof(Water)).GetComponent<Water>();
            // With this scale the trigger becomes 8 by 4 units, centered at (2, 0.5). It spans x
            // -2 to 6 and y -1.5 to 2.5, so the start marker at (0, 1) lies inside it.
            water.transform.localScale = new Vector3(1f, 20f, 1f);
            water.waterCollider = Trigger(water.gameObject, new Vector3(8f, 0.2f, 4f));
            OnFixedStep(water.gameObject, water.DoUpdate);
        }

        static void Treadmill(GameObject level)
        {
            var treadmill = Piece(level, "Treadmill", 40f, typeof(Treadmill)).GetComponent<Treadmill>();
            // The belt runs 8 units along x from the treadmill's origin, world x 40 to 48.
            treadmill.bezierCurve = Curve(treadmill.gameObject, Vector3.zero, new Vector3(8f, 0f, 0f));
            treadmill.meshPrefab = new List<GameObject> { EngineLoop.Prefab(() => GameObject.CreatePrimitive(PrimitiveType.Cube)) };
            treadmill.doAnimation = true;
            treadmill.velocityRatio = 1f;
            OnFixedStep(treadmill.gameObject, treadmill.DoUpdate);
        }

        static void PathLauncher(GameObject level)
        {
            var launcher = Piece(level, "PathLauncher", 50f, typeof(PathLauncher)).GetComponent<PathLauncher>();
            Trigger(launcher.gameObject, new Vector3(2f, 4f, 4f));
            // It throws the racer over the edge: the curve ends just below the track's bottom, so
            // the racer, following it exactly, comes back at its last checkpoint once it lands there.
            launcher.bezierCurve = Curve(launcher.gameObject, Vector3.zero, new Vector3(5f, 6f, 0f), new Vector3(10f, -21f, 0f));
            // From the launcher at (50, 0.5), the curve peaks at (55, 6.5) and ends at (60,
            // -20.5).
            launcher.lerp = 1f;
            launcher.rabbit = launcher.gameObject.Child("Rabbit").transform;
            var spring = launcher.gameObject.Child("SpringLauncher", typeof(BoxCollider)).AddComponent<SpringLauncher>();
            spring.collider = spring.GetComponent<BoxCollider>();
            spring.top = spring.gameObject.Child("Top").transform;
            spring.spring = spring.gameObject.Child("Spring").transform;
            spring.pathLauncher = launcher;
            // The launcher and its spring hold each other, so either one can reach the other.
            launcher.springLauncher = spring;
        }

        static void Crates(GameObject level)
        {
            // The group's own Rigidbody is handed to RigidbodyActivation, while each crate cube
            // gets a Rigidbody of its own.
            var crates = Piece(level, "Crates", 60f, typeof(Rigidbody), typeof(RigidbodyActivation));
            crates.GetComponent<RigidbodyActivation>().rigidbody = crates.GetComponent<Rigidbody>();
            // Two crates are stacked at local y 0 and 1, world y 0.5 and 1.5.
            for (int i = 0; i < 2; i++)
                Cube(crates, "Crate", new Vector3(0f, i, 0f)).AddComponent<Rigidbody>();
        }

        static void Chain(GameObject level)
        {
            var chain = Piece(level, "Chain", 70f, typeof(Chain)).GetComponent<Chain>();
            chain.objectsParent = chain.gameObject.Child("Planks").transform;
            chain.prefabs = new List<GameObject> { EngineLoop.Prefab(() => GameObject.CreatePrimitive(PrimitiveType.Cube)) };
            // The chain is given four as its length and one cube prefab to build from.
            chain.length = 4;
        }

        static void Elevator(GameObject level)
        {
            var elevator = Piece(level, "Elevator", 80f, typeof(Elevator)).GetComponent<Elevator>();
            Trigger(elevator.gameObject, new Vector3(2f, 2f, 4f));
            elevator.platform = Cube(elevator.gameObject, "Platform", Vector3.zero).transform;
            elevator.endPos = elevator.gameObject.Child("End").transform;
            // The end marker is five units above the elevator's origin, world y 5.5.
            elevator.endPos.localPosition = new Vector3(0f, 5f, 0f);
        }

        static void RollingWheel(GameObject level)
        {
            var wheel = Piece(level, "RollingWheel", 90f, typeof(Rigidbody), typeof(RollingWheel)).GetComponent<RollingWheel>();
            Trigger(wheel.gameObject, new Vector3(2f, 2f, 4f));
            wheel.rigidBody = wheel.GetComponent<Rigidbody>();
            // The wheel's body starts kinematic, so physics does not move it until its code
            // changes that.
            wheel.rigidBody.isKinematic = true;
            wheel.wheelHorizontalLimit = level.Child("WheelLimit").transform;
            // The level root stays at the world origin, so the limit lies at world x 102, twelve
            // units past the wheel at 90.
            wheel.wheelHorizontalLimit.localPosition = new Vector3(102f, 0f, 0f);
            OnFixedStep(wheel.gameObject, wheel.DoUpdate);
        }

        /// <summary>
        /// The level's end as the game chooses it (EndGameSelector: the jump): the ramp's trigger,
        /// its lip that launches the winner, and three landing zones worth more coins the farther
        /// they lie, each with its block, under the stadium's place.
        /// </summary>
        static void EndJump(GameObject level)
        {
            var jump = Piece(level, "EndGameJump", 112f, typeof(EndGameJump)).GetComponent<EndGameJump>();
            Trigger(jump.gameObject, new Vector3(4f, 4f, 4f));
            jump.Clouds = jump.gameObject.Child("Clouds");
            jump.BoostFX = jump.gameObject.Child("BoostFX");
            jump.StadiumParent = jump.gameObject.Child("Stadium").transform;
            jump.StadiumManagerPrefab = EngineLoop.Prefab(() => new GameObject("Stadium", typeof(EndGameStadiumManager))).GetComponent<EndGameStadiumManager>();
            var start = jump.gameObject.Child("JumpStart").AddComponent<EndGameJumpStart>();
            // The jump start lies six units into the ramp, world x 118, with its own thin trigger.
            start.transform.localPosition = new Vector3(6f, 1f, 0f);
            Trigger(start.gameObject, new Vector3(1f, 4f, 4f));
            start.EndGameJump = jump;
            jump.Arrivals = new List<EndGameJump.ArrivalDatas>();
            for (int i = 1; i <= 3; i++)
            {
                var arrival = jump.gameObject.Child("Arrival" + i).AddComponent<EndGameJumpArrival>();
                // The landing zones sit at local x 15, 25 and 35, and each is 10 wide, so they
                // meet edge to edge from 10 to 40 past the ramp's origin.
                arrival.transform.localPosition = new Vector3(10f * i + 5f, 0f, 0f);
                Trigger(arrival.gameObject, new Vector3(10f, 6f, 4f));
                arrival.BlocRenderer = Cube(arrival.gameObject, "Landing", Vector3.zero).GetComponent<MeshRenderer>();
                arrival.ReachedFX = new List<GameObject> { arrival.gameObject.Child("ReachedFX") };
                // Each zone's effect starts hidden, and the arrival holds it in ReachedFX.
                arrival.ReachedFX[0].SetActive(false);
                // The coins grow with the square of the index, 10, 40 and 90, with the zone
                // turning from gray to yellow when active.
                jump.Arrivals.Add(new EndGameJump.ArrivalDatas { Arrival = arrival, Coins = 10 * i * i, InactiveColor = Color.gray, ActiveColor = Color.yellow });
            }
            // The jump listens to the OnFixedUpdate asset of type FixedUpdateBoolEvent, not to the
            // soFixedUpdateEvent used by the other pieces.
            jump.gameObject.Listen(Shared<FixedUpdateBoolEvent>("OnFixedUpdate"), jump.ONUpdate);
        }

        static void FallingRocks(GameObject level)
        {
            var trap = Piece(level, "FallingRocks", 100f, typeof(FallingObjectsTrap)).GetComponent<FallingObjectsTrap>();
            // A single rock hangs six units above the trap, world y 6.5, until its Rigidbody is
            // let fall.
            trap.fallingObjects = new[] { Cube(trap.gameObject, "Rock", new Vector3(0f, 6f, 0f)).AddComponent<Rigidbody>() };
            // The activator is a cube at the trap's origin, and its collider is left as
            // CreatePrimitive made it.
            var activator = Cube(trap.gameObject, "Activator", Vector3.zero).AddComponent<FallingObjectsActivator>();
            // GetMask turns the layer name into a bit mask; a name missing from the project's
            // layers adds no bit.
            activator.triggerLayer = LayerMask.GetMask("Player");
        }
    }
}
