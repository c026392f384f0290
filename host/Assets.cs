using System.Collections.Generic;
using CyveBexSdk.Internal;
using TalraTia.Tech.Items;
using TalraTia.Tool.CalroRexHelper;
using TalroDor.DrawClimber;
using TalroDor.DrawClimber.Upgrade;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.Sound;
using TalroDor.Internal.UI;
using TalroDor.Internal.Spline;
using UnityEngine;
using UnityEngine.UI;
using static Game.Host.Editor;

namespace Game.Host
{
    /// <summary>
    /// The project's assets whose values the game needs (the rest are made empty on first use by
    /// Editor.Fill), the prefabs, and what the game loads from Resources. Missing art is a blank
    /// placeholder: a cube or an empty object.
    /// </summary>
    public static class Assets
    {
        public static GameObject armSegment, hand;
        public static Spline splinePrefab;
        public static Arm armPrefab;
        public static Player playerPrefab;
        public static PlayerBase opponentPrefab;
        public static Level levelPrefab;
        public static Coin coinPrefab;
        public static TutoAnimation tutoHand;
        public static RectTransform uiCoinPrefab;
        public static List<AAAudioSource> sounds = new List<AAAudioSource>();

        /// <summary>The sounds the game plays by name (SoundManager.PlayFX), each a pooled source without a clip.</summary>
        static readonly string[] soundNames =
        {
            "SOUND BREAK LEG", "SOUND CHECKPOINT", "SOUND CLAP", "SOUND CLAP BONUS CHESS END", "SOUND CLICK", "SOUND FANFARE",
            "SOUND JUMP", "SOUND OHH", "SOUND PAPER", "SOUND STEP", "SOUND UPGRADE",
        };

        /// <summary>
        /// Builds in dependency order: the shared settings and values first, then armSegment and
        /// hand before the spline and the arm, and all of those before the racers, which copy
        /// armPrefab, hand and splinePrefab into their fields.
        /// </summary>
        public static void Create()
        {
            Settings();
            Values();
            armSegment = EngineLoop.Prefab(() =>
            {
                var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
                cube.name = "Arm Segment";
                // The Spline layer must exist in the project's layers; NameToLayer gives -1 for an
                // unknown name, and a layer of -1 is out of the 0 to 31 range.
                cube.layer = LayerMask.NameToLayer("Spline");
                cube.transform.localScale = new Vector3(0.5f, 0.2f, 0.2f);
                // DestroyImmediate, as Destroy only takes effect later and the box collider would
                // still be on the object. The collision shape moves to a "Collider" child as a
                // mesh collider of the cube's own mesh.
                Object.DestroyImmediate(cube.GetComponent<BoxCollider>());
                cube.Child("Collider").AddComponent<MeshCollider>().sharedMesh = cube.GetComponent<MeshFilter>().sharedMesh;
                return cube;
            });
            hand = EngineLoop.Prefab(() => GameObject.CreatePrimitive(PrimitiveType.Sphere));
            splinePrefab = EngineLoop.Prefab(() =>
            {
                var go = new GameObject("Arm Spline", typeof(MeshAlongSplineV2), typeof(SplineSmoother));
                // The spline's segment mesh is armSegment, so armSegment has to be built above
                // this.
                go.GetComponent<MeshAlongSplineV2>().meshPrefab = new List<GameObject> { armSegment };
                go.GetComponent<MeshAlongSplineV2>().layerForColliders = LayerMask.GetMask("Spline");
                go.GetComponent<MeshAlongSplineV2>().Set("spline", go.GetComponent<Spline>());
                return go.FillAll();
            }).GetComponent<Spline>();
            armPrefab = EngineLoop.Prefab(Arm).GetComponent<Arm>();
            // Player and opponent come from the same builder; only the type decides between the
            // player's upgrade effects and the opponent's stored drawings.
            playerPrefab = (Player)EngineLoop.Prefab(() => Racer<Player>("Player")).GetComponent<Player>();
            opponentPrefab = EngineLoop.Prefab(() => Racer<PlayerBase>("Opponent")).GetComponent<PlayerBase>();
            levelPrefab = EngineLoop.Prefab(Track.Build).GetComponent<Level>();

            var skin = new ElementSkinUpgrade();
            skin.armsGameObjects.Add(armSegment);
            Shared<ArmUpgradePack>("ArmUpgradePack").Set("elements", new List<ElementSkinUpgrade> { skin });

            var levels = Shared<LevelManager>("LevelManager");
            var list = new LEVELS();
            list.levels.Add(levelPrefab);
            // The level manager is the same shared name Settings registered; its one variation
            // list holds the one built level.
            levels.dicLevels.Add("LEVEL_VARIATIONS", list);

            tutoHand = EngineLoop.Prefab(() => new GameObject("TutoHand", typeof(TutoAnimation))).GetComponent<TutoAnimation>();
            coinPrefab = EngineLoop.Prefab(() => new GameObject("Coin", typeof(Coin))).GetComponent<Coin>();
            uiCoinPrefab = EngineLoop.Prefab(() => new GameObject("UICoin", typeof(RectTransform), typeof(Image))).GetComponent<RectTransform>();
            // The list is static, so a second Create would otherwise add every sound twice. The
            // boot scene keys the sounds by name, so the names must stay distinct.
            sounds.Clear();
            foreach (var name in soundNames)
                sounds.Add(EngineLoop.Prefab(() => new GameObject(name, typeof(AudioSource), typeof(AAAudioSource))).GetComponent<AAAudioSource>());

            var coins = Asset<Currency>("Coins");
            // Quests and daily rewards pay coins by this id, which they read from the "Data/Coins"
            // resource registered below.
            coins.id = 1;
            EngineLoop.AddResource("Data/Coins", coins);
            var calroRex = Asset<CalroRexSettingsData>("CalroRexSettings");
            calroRex.IsRemoteConfigsEnable = true;
            calroRex.IsAnalyticsEnable = true;
            EngineLoop.AddResource("CalroRexSettings", calroRex);

            var sdk = Asset<DalmevanSettings>("DalmevanSettings");
            sdk.NoAdsBundleId = "no_ads";
            EngineLoop.AddResource("DalmevanSettings", sdk);
            Rewards.Items();
            EngineLoop.AddResource("PopupWindowCanvas", Rewards.SkinOffer());
        }

        /// <summary>The settings assets; a concrete one stands for its base type too.</summary>
        static void Settings()
        {
            var colors = Shared<ColorManager>("ColorManager");
            Register(colors, "IColorManager");
            colors.Set("changeColorFrequency", Value<GlobalInt>("changeColorFrequency", 5));
            var levels = Shared<LevelManager>("LevelManager");
            Register(levels, "LevelManagerInterface");
            levels.Set("levelBonusFrequency", Value<GlobalInt>("levelBonusFrequency", 5));
            // Set returns the settings object, so the continue popup flag goes on the same asset.
            Shared<AASauceSettings>("AASauceSettings").Set("_CAN_DISPLAY_ADS", true).showPopupContinue = true;
        }

        static T Value<T>(string name, object value) where T : ScriptableObject
        {
            var asset = Shared<T>(name);
            asset.Set("value", value);
            return asset;
        }

        /// <summary>The shared values the game reads before anything writes them.</summary>
        static void Values()
        {
            // The update and fixed-update events exist before any scene builder listens to them.
            Shared<UpdateBoolEvent>("OnUpdate");
            Shared<FixedUpdateBoolEvent>("OnFixedUpdate");
            Value<GlobalBool>("useLoadingPage", true);
            Value<GlobalBool>("useButtonToStart", true);
            Value<GlobalBool>("addHands", false);
            Value<GlobalBool>("useRewardManager", true);
            Value<GlobalBool>("showTuto", true);
            Value<GlobalFloat>("durationIn", 0.3f);
            Value<GlobalFloat>("durationOut", 0.3f);
            Value<GlobalFloat>("drawingTimeScale", 0.3f);
            Value<GlobalFloat>("armLerpRotation", 0.5f);
            Value<GlobalFloat>("waitBeforArmBreaks", 1f);
            Value<GlobalInt>("speedUpArmDisplay", 2);
            // Each list is a minimum then a maximum: 100 to 300.
            Value<GlobalListFloat>("minMaxRotVelocity", new List<float> { 100f, 300f });
            Value<GlobalListFloat>("minMaxRotForce", new List<float> { 100f, 300f });
            Value<GlobalVector3>("velocityLimits", new Vector3(-5f, 10f, 20f));
            // The upgrade curve: a twentieth more a level, up to level 20 (the opponent reads it 10 levels ahead).
            Value<GlobalAnimationCurved>("animCurved", new AnimationCurve(new Keyframe(0f, 0f, 0.05f, 0.05f), new Keyframe(20f, 1f, 0.05f, 0.05f)));
        }

        static GameObject Arm()
        {
            var arm = new GameObject("Arm");
            var component = arm.AddComponent<Arm>();
            component.rigidBody = arm.AddComponent<Rigidbody>();
            component.hingeJoint = arm.AddComponent<HingeJoint>();
            component.rightArmParent = arm.Child("Right Arm").transform;
            component.leftArmParent = arm.Child("Left Arm").transform;
            return arm.FillAll();
        }

        /// <summary>A stored drawing: its points (x, y pairs) on the drawing plane where the level starts.</summary>
        static Drawing Drawing(params float[] xy)
        {
            // The numbers are read two at a time; an odd count throws IndexOutOfRangeException on
            // the last x. Example: (-1, 0.5, 0, 2.2, 1, 0.5) gives three points, (-1, 0.5, -10),
            // (0, 2.2, -10) and (1, 0.5, -10).
            var drawing = new Drawing { points = new List<Vector3>() };
            for (int i = 0; i < xy.Length; i += 2)
                drawing.points.Add(new Vector3(xy[i], xy[i + 1], -10f));
            return drawing;
        }

        /// <summary>A racer: its body, the parent of its arm, and the listeners of the race's events.</summary>
        static GameObject Racer<T>(string name) where T : PlayerBase
        {
            // The Player layer must exist in the project, as for the Spline layer.
            var go = new GameObject(name) { tag = "Player", layer = LayerMask.NameToLayer("Player") };
            var racer = go.AddComponent<T>();
            racer.Set("rigidBody", go.AddComponent<Rigidbody>());
            // The racer's collider is a child of it, as the end's landing zones look for the racer above it.
            var collider = go.Child("Collider", typeof(SphereCollider));
            collider.tag = "Player";
            // The collider child takes the racer's tag and layer, so hits on it read as hits on
            // the racer.
            collider.layer = go.layer;
            var emptyCollider = go.Child("Empty Collider", typeof(SphereCollider));
            emptyCollider.SetActive(false);
            racer.Set("emptyCollider", emptyCollider.GetComponent<SphereCollider>());
            racer.Set("playerBody", go.Child("Body").transform);
            racer.Set("armParent", go.Child("Arm Parent").transform);
            racer.Set("armPrefab", armPrefab);
            racer.Set("handPrefab", hand);
            racer.splinePrefab = splinePrefab;
            // One checkpoint value per racer, "lastCheckPointPlayer" and "lastCheckPointOpponent",
            // so the two never share it.
            racer.Set("lastCheckPoint", Shared<GlobalVector3>("lastCheckPoint" + name));
            racer.layerMaskForGround = LayerMask.GetMask("Ground");
            racer.sphereCastLayerMask = LayerMask.GetMask("Ground");
            if (racer is Player player)
            {
                foreach (var particles in new[] { "particleSpeedUpgrade", "particleOfflineEarningsUpgrade", "particleArmsUpgrade" })
                    player.Set(particles, go.Child(particles, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
                player.Set("particleInkUpgrade", go.Child("particleInkUpgrade"));
                // All four upgrade effects start hidden. Find looks them up by the names given to
                // Child above, so the two lists must stay in step.
                foreach (var particles in new[] { "particleSpeedUpgrade", "particleOfflineEarningsUpgrade", "particleArmsUpgrade", "particleInkUpgrade" })
                    go.transform.Find(particles).gameObject.SetActive(false);
                go.Listen(Shared<TalroDor.Internal.SOEvent.AAGameEventString>("onUpgradeCompetence"), player.OnUpgradeCompetence);
            }
            else
            {
                // Two stored drawings, of four and three points.
                var drawings = Asset<PlayerDrawings>("OpponentDrawings");
                drawings.drawings = new List<Drawing> { Drawing(-1.5f, 1f, -0.5f, 1.6f, 0.5f, 1.9f, 1.5f, 1.5f), Drawing(-1f, 0.5f, 0f, 2.2f, 1f, 0.5f) };
                racer.Set("playerDrawings", drawings);
            }
            go.Listen(Shared<TalroDor.Internal.SOEvent.AAGameEventBool>("gameHasStartedEvent"), racer.OnRaceStarted);
            go.Listen(Shared<FixedUpdateBoolEvent>("OnFixedUpdate"), racer.DoUpdate);
            go.Listen(Shared<TalroDor.Internal.SOEvent.AAGameEventIntBoolInt>("levelCompletedEvent"), racer.StopPlayer);
            go.Listen(Shared<TalroDor.Internal.SOEvent.AAGameEvent>("onMainSceneWillBeReload"), racer.OnMainSceneWillBeReloaded);
            return go.FillAll();
        }
    }
}
