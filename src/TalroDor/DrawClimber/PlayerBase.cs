/*
 * Runs one racer, player or opponent: a rigidbody body that is pushed along by a hinged arm built
 * from a drawn spline. Init sets the skin, the opponent multiplier, the diagonal of the drawing
 * area and the start checkpoint, while the body stays kinematic until the race has started and an
 * arm exists. CreateNewArms turns a drawn spline plus a mirrored copy into a new arm, and the
 * UpdateArm coroutine centres the meshes and places the hands before starting ShowMeshRenderers
 * and ShowMeshColliders, which reveal the segments over several frames. DoUpdate, run by callers
 * with a game-started flag, adds pushed velocity, clamps velocity, drives the hinge motor toward a
 * speed set by speedRatio, breaks arm pieces when the arm stalls, and respawns the racer when it
 * leaves the level bounds. addedVelocity, addedVelocityLimits and speedRatioMultiplier work as
 * per-call accumulators: Boost, TweenVelocity and the Change methods fill them, and DoUpdate
 * consumes them and then resets them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalroDor.DrawClimber.Upgrade;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using DG.Tweening;
using UnityEngine;
using TalraTia.Tech.Items;
namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Base racer behaviour. Most lifecycle and race methods are virtual so a subclass can extend
    /// them.
    /// </summary>
    public class PlayerBase : AAMonoBehaviour
    {
        private float timeWaitForCallDestroyerFollowPlayer;
// -------------------------------
// Events
// -------------------------------
        [SerializeField] private AAGameEventVector3 onReachedCheckpoint;
        /// <summary>
        /// onRespawn is raised with isPlayer at the end of RespawnPlayer. onSkinUpdated carries the
        /// new body object, and onPlayerSplineReady carries the drawn spline once a new arm has
        /// been set up.
        /// </summary>
        [SerializeField] private AAGameEventBool onRespawn;
        [SerializeField] private AAGameEventGameObjectBool onSkinUpdated;
        [SerializeField] private AAGameEventSplineBool onPlayerSplineReady;
// -------------------------------
// -------------------------------
// GlobalVariables
// -------------------------------
        [SerializeField] private protected GlobalBool addHands;
        /// <summary>
        /// Two-entry list read as [min, max]. DoUpdate computes min + (max - min) * speedRatio, and
        /// speedRatio starts at 1, so a racer with no upgrade aims for the max and upgrades push
        /// past it. For example, with min 100, max 300 and speedRatio 1.75 the target is 450.
        /// </summary>
        [SerializeField] private protected GlobalListFloat minMaxRotVelocity;
        /// <summary>
        /// Same [min, max] layout and speedRatio interpolation as minMaxRotVelocity, used for the
        /// motor force; DoUpdate also scales it by the arm's inverse mass.
        /// </summary>
        [SerializeField] private protected GlobalListFloat minMaxRotForce;
        /// <summary>
        /// Smoothing time for the motor. Each DoUpdate moves the motor values by deltaTime /
        /// armLerpRotation of the remaining gap, so a larger value means a slower approach.
        /// </summary>
        [SerializeField] private protected GlobalFloat armLerpRotation;
        /// <summary>
        /// Number of segment pairs that ShowMeshRenderers reveals per frame.
        /// </summary>
        [SerializeField] private protected GlobalInt speedUpArmDisplay;
        /// <summary>
        /// Read only by the arm strength upgrade logic outside this base class, if at all; here
        /// only upgrade_speedValue feeds the speed.
        /// </summary>
        [SerializeField] private protected GlobalFloat upgrade_armsStrenghtValue;
        /// <summary>
        /// Speed upgrade value for the player. Opponents use animCurved instead (see
        /// Getupgrade_speedValue).
        /// </summary>
        [SerializeField] private protected GlobalFloat upgrade_speedValue;
        [SerializeField] private ArmUpgradePack armStrengthUpgradePack;
        [SerializeField] private protected PlayerDrawings playerDrawings;
        [SerializeField] private protected GlobalPlayerPrefsInt totalLoseCount;
        /// <summary>
        /// Starting stall time before the arm loses a piece. CreateNewArms copies it into
        /// waitForArmToBreak, and DoUpdate halves that copy after each break.
        /// </summary>
        [SerializeField] private protected GlobalFloat waitBeforArmBreaks;
        /// <summary>
        /// Respawn target. The start position is stored as given, while later checkpoints are
        /// stored raised by sphereCastRadius.
        /// </summary>
        [SerializeField] private protected GlobalVector3 lastCheckPoint;
        /// <summary>
        /// Velocity bounds as used by LimitVelocity: x is the lowest x velocity, z is the highest x
        /// velocity, and y caps upward speed only.
        /// </summary>
        [SerializeField] private protected GlobalVector3 velocityLimits;
        [SerializeField] private protected GlobalBool lastGameLose;
        /// <summary>
        /// Curve that maps a level number to the opponent's speed upgrade value.
        /// </summary>
        [SerializeField] private protected GlobalAnimationCurved animCurved;
        [SerializeField] private protected GlobalPlayerPrefsInt _level;
// -------------------------------
        [SerializeField] public Spline splinePrefab;
        /// <summary>
        /// Default hand object, used when the skin has no shoe prefab.
        /// </summary>
        [SerializeField] private protected GameObject handPrefab;
        [SerializeField] private protected Arm armPrefab;
        /// <summary>
        /// Raised with this racer after UpdateArm has spawned both hands.
        /// </summary>
        [SerializeField] private AAGameEventPlayerBase OnHandsCreated;
        public bool raceIsStarted = false;
        /// <summary>
        /// True from the arm instantiation in CreateNewArms until DestroyArm. Every method that
        /// touches arm.rigidBody or the hinge checks it first.
        /// </summary>
        [NonSerialized] protected bool isArmCreated = false;
        /// <summary>
        /// Prefab that UpdateArm clones for both hands. It is set by the skin (its shoe or
        /// handPrefab) or by ForceShoesPrefab, and it takes effect on the next arm built.
        /// </summary>
        GameObject newHandPrefab = null;
        /// <summary>
        /// Body rigidbody. The arm's hinge joint connects to it.
        /// </summary>
        [SerializeField] protected internal Rigidbody rigidBody;
        [SerializeField] protected internal Transform playerBody;
        [SerializeField] private protected Transform armParent;
        [SerializeField] private protected Arm arm;
        [SerializeField] protected internal Collider emptyCollider;
        public bool hasEnteredFinishingLine = false;
        public bool finishedFirst = false;
        /// <summary>
        /// Seconds the arm has currently spent stalled, as measured in DoUpdate.
        /// </summary>
        float armBreakTimer = 0;
        /// <summary>
        /// Stall time allowed before the next break. It halves after each break and eases back
        /// toward waitBeforArmBreaks while the arm moves.
        /// </summary>
        float waitForArmToBreak = 1;
        /// <summary>
        /// Diagonal of the drawing plane in x and y, set in Init. A drawing spanning this length
        /// gives an arm ratio of 1.
        /// </summary>
        float maxDrawingLineLength;
        [NonSerialized] protected Level level;
        /// <summary>
        /// While false, CreateNewArms ignores new drawings and DoUpdate does nothing. Init and
        /// RespawnPlayer set it, and both stop methods clear it.
        /// </summary>
        bool isActive = false;
        bool isPlayer = false;
        /// <summary>
        /// Scales the motor targets for one DoUpdate. Boost multiplies into it each tween update,
        /// and DoUpdate resets it to 1 after use.
        /// </summary>
        public float speedRatioMultiplier = 1;
        float speedLimit = 4;
        public LayerMask layerMaskForGround;
        /// <summary>
        /// Base motor speed factor, rebuilt by CreateNewArms from the speed upgrade and the speed
        /// event.
        /// </summary>
        float speedRatio = 0;
        public LayerMask sphereCastLayerMask;
        bool firstTimeCheckpointEvent = true;
        /// <summary>
        /// Six times the level's x scale. It is the sphere-cast radius when searching for ground,
        /// and the height added above a hit point or checkpoint so the racer does not spawn inside
        /// the ground.
        /// </summary>
        private protected float sphereCastRadius;
        /// <summary>
        /// Opponent handicap from GetInterval, from 1 up to 1.5. DoUpdate uses it only when
        /// isPlayer is false.
        /// </summary>
        float AiMultiplier;
// -------------------------------
// Private temp var
// -------------------------------
        private protected RaycastHit hit;
        /// <summary>
        /// JointMotor is a struct, so the code copies hingeJoint.motor into this field, edits the
        /// copy and assigns it back. Editing the copy alone does not reach the joint.
        /// </summary>
        private JointMotor jointMotor;
        private Tweener targetVelocityTweener;
        private Tweener targetForceTweener;
        private Vector3 veloArmSaved;
        private Vector3 angularVeloArmSaved;
        private Vector3 veloBodySaved;
        private Vector3 angularVeloBodySaved;
        /// <summary>
        /// Motor values captured by SaveVelocities and written back by ApplySavedVelocities.
        /// </summary>
        private float forceSaved;
        private float targetVelocitySaved;
        /// <summary>
        /// Holds the realtime of the last SaveVelocities. ApplySavedVelocities turns it into the
        /// elapsed time.
        /// </summary>
        private float timeLastSavedVelo;
        /// <summary>
        /// Copy of the latest arm ratio (0..1) for GetArmLengthRatio.
        /// </summary>
        private float armLengthRatio;
        /// <summary>
        /// Handles to the running build coroutines, so DestroyArm and a new drawing can stop them
        /// before they touch a removed arm.
        /// </summary>
        private Coroutine updateArmCoroutine;
        private Coroutine showRenderersCoroutine;
        private Coroutine showCollidersCoroutine;
        private float limitedXVelocity = 20;
        private float limitedYVelocity;
        private Transform rightArmTransform;
        /// <summary>
        /// Farthest drawn point from the first node, as a fraction of maxDrawingLineLength. It
        /// gates the boost and sets both masses.
        /// </summary>
        private float armSpeedRatio;
        /// <summary>
        /// Scratch value for GetSpeedRatio. After a call it holds the clamped distance.
        /// </summary>
        [NonSerialized] protected float dist;
        private float maxDist;
        /// <summary>
        /// Set when UpdateArm begins and cleared when ShowMeshColliders ends. While it is set,
        /// DoUpdate halves the velocity limits.
        /// </summary>
        private bool isArmGrowing = false;
        /// <summary>
        /// Segment renderers of each arm side, in child order. DestroyArm resets them to empty
        /// arrays.
        /// </summary>
        private MeshRenderer[] meshRenderersRight;
        private MeshRenderer[] meshRenderersLeft;
        private GameObject rightHand;
        private GameObject leftHand;
        /// <summary>
        /// Values from the previous DoUpdate, used to measure how far the arm turned and the racer
        /// moved since then.
        /// </summary>
        float lastArmRotation;
        float currentArmRotation;
        Vector3 lastPlayerPos;
        float currentPlayerPos;
        /// <summary>
        /// Velocity limits for the current DoUpdate: base limits plus additions, then clamped.
        /// </summary>
        Vector3 newLimits;
        /// <summary>
        /// Accumulators that Boost, TweenVelocity and the Change methods fill. DoUpdate zeroes them
        /// after use.
        /// </summary>
        private Vector3 addedVelocityLimits = Vector3.zero;
        private Vector3 addedVelocity = Vector3.zero;
        /// <summary>
        /// Tweens started by TweenVelocity. A new call kills them first.
        /// </summary>
        public Tween velocityTween;
        public Tween velocityLimitsTween;
        public Vector3 velocityToReach;
        public GameObject RightHand { get => rightHand; set => rightHand = value; }
        public GameObject LeftHand { get => leftHand; set => leftHand = value; }

        /// <summary>
        /// Main boost tween. While it is non-null, CreateNewArms will not start another boost;
        /// OnComplete and the stop methods clear it.
        /// </summary>
        Tweener boostTweener;
        Vector3 boostVelocity;
        Vector3 boostLimits;
        /// <summary>
        /// Current boost factor for speedRatioMultiplier, tweened from boostParams[4].x to
        /// boostParams[4].y.
        /// </summary>
        float boostSpeedMultiplier;
        /// <summary>
        /// Set by the skin methods when the body is larger than normal (scale above 1.1 or the 1.25
        /// default) or when a shoe prefab is used.
        /// </summary>
        [NonSerialized] public bool usingBigSkin;
        public virtual void ChangeArmsStrengthSkin()
        {
                armStrengthUpgradePack.GetCurrent();
        }
        /// <summary>
        /// Empty in this base class; subclasses can override it.
        /// </summary>
        public virtual void ForceDrawArmsForUPgradeArmsStrength()
        {
            
        }
        /// <summary>
        /// The body starts kinematic, so it holds still until StartPlayer runs after the race has
        /// started.
        /// </summary>
        public virtual void Awake()
        {
            raceIsStarted = false;
            rigidBody.isKinematic = true;
            isArmCreated = false;
        }
        /// <summary>
        /// If an arm was drawn before the start, this releases physics at once. An opponent without
        /// an arm instead builds one from a stored drawing.
        /// </summary>
        public virtual void OnRaceStarted()
        {
            raceIsStarted = true;
            if (isArmCreated)
            {
                StartPlayer();
            }
            // The opponent draws one of its stored drawings, which goes the way of a drawn line.
            else if (!isPlayer && playerDrawings != null)
            {
                // Random.Range with ints excludes the upper bound, so every index in the stored
                // list can be picked.
                Drawing drawing = playerDrawings.GetDrawing(UnityEngine.Random.Range(0, playerDrawings.drawings.Count));
                // The points are copied into a new list before the spline is built. CreateNewArms
                // then treats the result like a line the player drew.
                CreateNewArms(GameManager.instance.lineDrawingExtrusion.BuildSpline(new List<Vector3>(drawing.points)));
            }
        }
        /// <summary>
        /// Opponent instances, found by their clone name, take their speed from the level curve.
        /// Other racers use the speed upgrade.
        /// </summary>
        float Getupgrade_speedValue()
        {
          
            if (gameObject.name == "Opponent(Clone)")
            {

                // Evaluates the curve ten levels ahead, capped at 100. For example, level 30 reads
                // the curve at 40, and level 95 reads it at 100 instead of 105.
                int _levelTemp = _level.value + 10 > 100 ? 100 : _level.value + 10;
                // Clamp01 keeps the opponent value within 0..1 whatever the curve returns.
                return Mathf.Clamp01(animCurved.value.Evaluate(_levelTemp));
            }
            return upgrade_speedValue.Get();
        }
        public void SetIsPlayer(bool _isPlayer)
        {
            isPlayer = _isPlayer;
        }

        public bool GetIsPlayer()
        {
            return isPlayer;
        }
        /// <summary>
        /// Call once before the race: the skin, handicap, drawing size and checkpoint set here are
        /// all read by later methods.
        /// </summary>
        public virtual void Init(Level level, DrawingManager drawingManager,GameObject bodyPrefab = null,GameObject shoePrefab = null)
        {
            DOUpdateSkin(bodyPrefab,shoePrefab);
            // Harder level bands give a larger handicap. For example, level 42 falls in band 2 and
            // gets 1.3.
            switch(GetInterval())
            {
                case 0:
                    AiMultiplier = 1; 
                    break;
                case 1:
                    AiMultiplier = 1.2f; 
                    break;
                case 2:
                    AiMultiplier = 1.3f; 
                    break;
                case 3:
                    AiMultiplier = 1.4f; 
                    break;
                default:
                    AiMultiplier = 1.5f; 
                    break;
            }

            this.level = level;
            // Pythagoras on the plane bounds. A 6 by 8 drawing area gives a diagonal of 10.
            maxDrawingLineLength = Mathf.Sqrt(
                drawingManager.lineDrawingExtrusion.planeCollider.bounds.size.x * drawingManager.lineDrawingExtrusion.planeCollider.bounds.size.x +
                drawingManager.lineDrawingExtrusion.planeCollider.bounds.size.y * drawingManager.lineDrawingExtrusion.planeCollider.bounds.size.y);
            // Idle bobbing: it moves 1 unit up and back every 0.5 s without end. StartPlayer, the
            // stop methods and RespawnPlayer kill it with DOKill.
            transform.DOLocalMoveY(1, 0.5f).SetEase(Ease.InOutSine).SetRelative(true).SetLoops(-1, LoopType.Yoyo);
            isActive = true;
            if (isPlayer)
            {
                speedLimit = 4;
            }
            else
            {
                speedLimit = 2;
            }
            // Scales with the level so the ground search and the checkpoint lift match the level's
            // size.
            sphereCastRadius = 6 * level.transform.lossyScale.x;
            // The start position is stored unlifted and raises no checkpoint event.
            UpdateLastCheckPoint(level.GetPositionAtStart(), true);
            if (SkinManager.Instance != null)
            {
                // Removing the handler before adding it keeps one subscription even if Init runs
                // more than once.
                SkinManager.Instance.OnSkinSelected -= UpdateSkin;
                SkinManager.Instance.OnSkinSelected += UpdateSkin;
            }
        }
        
        /// <summary>
        /// Regular checkpoints are raised by sphereCastRadius, and the event carries the raised
        /// value. For example, a point at y 10 with radius 6 is stored and raised at y 16.
        /// </summary>
        public void UpdateLastCheckPoint(Vector3 pos, bool isStartPos = false)
        {
            if(isStartPos)
            {
                lastCheckPoint.Set(pos);
                return;
            }
            timeWaitForCallDestroyerFollowPlayer = 0;
            firstTimeCheckpointEvent = false;
            lastCheckPoint.Set(pos + Vector3.up * sphereCastRadius);
            onReachedCheckpoint.Raise(lastCheckPoint.value);
        }
        /// <summary>
        /// Kills the idle bob. Physics is released only if the race has started; otherwise the body
        /// stays kinematic.
        /// </summary>
        public virtual void StartPlayer()
        {
            transform.DOKill();
            rigidBody.isKinematic = !raceIsStarted;
        }
        /// <summary>
        /// Hard stop: velocities are clamped to a tenth of the limits and then zeroed, the boost
        /// and motor tweens are killed, and the hinge target speed goes to 0.
        /// </summary>
        public void ForceStopPlayer()
        {
            isActive = false;
            transform.DOKill();
            boostTweener?.Kill();
            boostTweener = null;
            targetVelocityTweener?.Kill();
            targetForceTweener?.Kill();
            if (isArmCreated)
            {
                LimitVelocity(arm.rigidBody, velocityLimits.Get() / 10);
                arm.rigidBody.velocity = Vector3.zero;
            }
            LimitVelocity(rigidBody, velocityLimits.Get() / 10);
            rigidBody.velocity = Vector3.zero;
            // Unity's bool conversion on the arm also treats a destroyed arm as false.
            if(arm)
            {
                jointMotor = arm.hingeJoint.motor;
                jointMotor.targetVelocity = 0;
                arm.hingeJoint.motor = jointMotor;
            }
           
        }

        public void DisablePhysic()
        {
            rigidBody.isKinematic = true;

            if (arm != null)
            {
                arm.rigidBody.isKinematic = true;
            }
        }
        
        public virtual void StopPlayer(string why = "")
        {
            // s'il s'agit d'un win et que c'est pour l'une de ces trois fins alors on continue le joeur na pas a se stoper
            EndGameType endingType = EndGameSelector.GetCurrentEnding();
            // Returning here keeps isActive and all tweens as they are, so DoUpdate goes on
            // driving the racer during these endings.
            if(why == "win")
            {
                if(endingType == EndGameType.Chest || endingType == EndGameType.Jump || endingType == EndGameType.Podium) 
                {
                    return;
                }
            }
            isActive = false;
            transform.DOKill();
            boostTweener?.Kill();
            boostTweener = null;
            targetVelocityTweener?.Kill();
            targetForceTweener?.Kill();

            // A win or loss spins the motor down smoothly over 4 s, while any other reason (such
            // as the empty string from RespawnPlayer and OnDestroy) cuts speed and force at once.
            if (why == "lose" || why == "win")
            {
                if (isArmCreated)
                {
                    LimitVelocity(arm.rigidBody, velocityLimits.Get());
                }

                LimitVelocity(rigidBody, velocityLimits.Get());

                if (arm)
                {
                    jointMotor = arm.hingeJoint.motor;
                    // The tween works on the field copy of the motor, so on its own it does not
                    // change the joint.
                    targetVelocityTweener = DOTween.To(() => jointMotor.targetVelocity, x => jointMotor.targetVelocity = x, 0, 4);
                    // Only this tween's OnUpdate writes the copy back to the joint. Both tweens
                    // have the same 4 s duration, so the target velocity set by the other tween
                    // reaches the joint through these writes.
                    targetForceTweener = DOTween.To(() => jointMotor.force, x => jointMotor.force = x, 0, 4).OnUpdate(() => 
                    {
                        if (arm != null)
                        {

                            arm.hingeJoint.useMotor = true;
                            arm.hingeJoint.motor = jointMotor;
                        }
                    });
                }
            }
            else
            {
                if (arm)
                {
                    jointMotor = arm.hingeJoint.motor;
                    jointMotor.targetVelocity = 0;
                    jointMotor.force = 0;
                    arm.hingeJoint.motor = jointMotor;
                }
            }
            
        }
        /// <summary>
        /// A kinematic body means the race has not started or the racer has already respawned and
        /// has not drawn again yet. In both cases there is nothing to reset.
        /// </summary>
        public virtual void RespawnPlayer()
        {
            if (rigidBody.isKinematic)
            {
                return;
            }
            // Drops the half-drawn line, stops the racer with an immediate motor cut and removes
            // the arm, so the player must draw again. The next CreateNewArms releases physics.
            GameManager.instance.lineDrawingExtrusion.DiscardDrawing();
            StopPlayer();
            DestroyArm();
            rigidBody.isKinematic = true;
            var groundPosAtStart = level.GetPositionAtStart();
            Vector3 respawnPoint = groundPosAtStart;
            // A set checkpoint is the respawn point. The ground search below runs only when no
            // checkpoint variable is assigned.
            if (lastCheckPoint != null)
            {
                respawnPoint = lastCheckPoint.Get();
            }
            else
            {
                // Casts from high above the racer's x, but never from left of the start, so the
                // search stays inside the level.
                Vector3 originPosition = new Vector3(transform.position.x, 10000, transform.position.z);
                if (originPosition.x < groundPosAtStart.x)
                {
                    originPosition.x = groundPosAtStart.x;
                }
                var condition = true;
                respawnPoint = groundPosAtStart;
                while (condition)
                {
                    // Steps back 5 units before each cast, and the first ground hit wins. For
                    // example, from x 23 with the start at 0 it casts at 18, 13, 8 and 3, then
                    // passes the start at -2 and falls back to the start position.
                    originPosition.x -= 5;
                    if (originPosition.x < groundPosAtStart.x)
                    {
                        respawnPoint = groundPosAtStart;
                        condition = false;
                        break;
                    }
                    if (Physics.SphereCast(originPosition, sphereCastRadius, Vector3.down, out hit, Mathf.Infinity,
                        sphereCastLayerMask.value))
                    {
                        respawnPoint = hit.point + Vector3.up * sphereCastRadius;
                        condition = false;
                        break;
                    }
                }
            }
            transform.position = respawnPoint;
            transform.DOKill();
            // Restarts the idle bob after a short delay. The target is an absolute local height,
            // one unit above the new position.
            transform.DOLocalMoveY(transform.localPosition.y + 1, 0.5f).SetEase(Ease.InOutSine).SetDelay(0.1f).SetLoops(-1, LoopType.Yoyo);
            isActive = true;
            // isActive is restored before the event, so a new drawing is accepted as soon as
            // listeners react.
            onRespawn.Raise(isPlayer);
        }
        /// <summary>
        /// Ignores the level result arguments and does an immediate stop.
        /// </summary>
        public virtual void StopPlayer(int currentLevel, bool perfect, int score)
        {
            StopPlayer("");
        }
        /// <summary>
        /// Unsubscribes from skin selection so the manager does not call into a destroyed racer,
        /// then stops motion and removes the arm.
        /// </summary>
        public virtual void OnDestroy()
        {
            if (SkinManager.Instance != null)
            {
                SkinManager.Instance.OnSkinSelected -= UpdateSkin;
            }
            StopPlayer();
            DestroyArm();
            level = null;
            StopAllCoroutines();
        }

        public virtual void OnDisable()
        {
            StopAllCoroutines();
        }

        public void OnMainSceneWillBeReloaded()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Called by CreateNewArms just before the old arm is destroyed. It captures body motion,
        /// arm motion and the realtime.
        /// </summary>
        void SaveVelocities()
        {
            veloBodySaved = rigidBody.velocity;
            angularVeloBodySaved = rigidBody.angularVelocity;
            if (isArmCreated)
            {
                veloArmSaved = arm.rigidBody.velocity;
                angularVeloArmSaved = arm.rigidBody.angularVelocity;
                jointMotor = arm.hingeJoint.motor;
                forceSaved = 0 * jointMotor.force;
                targetVelocitySaved = 0 * jointMotor.targetVelocity;
            }
            timeLastSavedVelo = Time.realtimeSinceStartup;
        }
        /// <summary>
        /// Called by UpdateArm once the new arm is parented and placed. It writes the saved motion
        /// back onto the body, the new arm and the new hinge motor.
        /// </summary>
        void ApplySavedVelocities()
        {
            timeLastSavedVelo = Time.realtimeSinceStartup - timeLastSavedVelo;
            timeLastSavedVelo *= 0.3f;
            float mul = 1 - timeLastSavedVelo;
            mul = 1;
            rigidBody.velocity = mul * veloBodySaved;
            rigidBody.angularVelocity = mul * angularVeloBodySaved;
            if (isArmCreated)
            {
                arm.rigidBody.velocity = mul * veloArmSaved;
                arm.rigidBody.angularVelocity = mul * angularVeloArmSaved;
                jointMotor = arm.hingeJoint.motor;
                jointMotor.force = 0 * mul * forceSaved;
                jointMotor.targetVelocity = mul * targetVelocitySaved;
                arm.hingeJoint.motor = jointMotor;
            }
        }
        public float GetArmLengthRatio()
        {
            return armLengthRatio;
        }

        public float GetSpeedUpgradeValue()
        {
            return Getupgrade_speedValue();
        }
        /// <summary>
        /// Turns a finished spline into the racer's arm. The given spline becomes the right side
        /// and a mesh copy becomes the left side, both under a freshly instantiated arm.
        /// </summary>
        public virtual void CreateNewArms(Spline rightSpline)
        {
            // Drawings are ignored while stopped or before Init.
            if (!isActive) return;
            // Old hands go away here, because UpdateArm spawns new ones for the new arm.
            if(addHands.Get())
            {
                if(leftHand != null)Destroy(leftHand.gameObject);
                if(rightHand != null)Destroy(rightHand.gameObject);
                leftHand = null;
                rightHand = null;
                isRightShoeActive = false;
                isLeftShoeActive = false;
            }
            rightArmTransform = rightSpline.transform;
            // The first drawing after the start (or after a respawn) releases physics here.
            if (rigidBody.isKinematic && raceIsStarted)
                StartPlayer();
            // Example: with a diagonal of 10, a drawing whose farthest point is 2.5 from its first
            // node gives 0.25.
            armSpeedRatio = GetSpeedRatio(rightSpline, maxDrawingLineLength);
            armLengthRatio = armSpeedRatio;
            // speedRatio = 1 + upgrade * 0.75, times 1.25 during the speed event. An upgrade of
            // 0.4 gives 1.3, or 1.625 with the event.
            speedRatio = 1;
            speedRatio *= 1 + Getupgrade_speedValue() * 0.75f;
            if(TemporaryEventsManager.Instance.IsEventActif(TemporaryEventType.SPEED_BONUS)) speedRatio *= 1.25f;
            // Apply boost
            if (armSpeedRatio > 0.1f && boostTweener == null)
            {
                // Boost layout: [0] starting added velocity, [1] final added velocity, [2]
                // starting added limits, [3] final limits, [4] x = starting speed multiplier, y =
                // final multiplier, z = duration. Here velocity (0.35, 0.035, 0), limits (0,
                // 0.175, 0.7) and multiplier 3.5 all fall to zero or 1 over 0.5 s.
                List<Vector3> boostParams = new List<Vector3>();
                float boostFactor = 0.35f;
                float boostDuration = 3.5f;
                boostParams.Add(new Vector3(boostFactor, Mathf.Abs(boostFactor * 0.1f), 0));
                boostParams.Add(new Vector3(0, 0, 0));
                boostParams.Add(new Vector3(0, boostFactor * 0.5f, boostFactor * 2));
                boostParams.Add(new Vector3(0, 0, 0));
                boostParams.Add(new Vector3(Mathf.Clamp(boostDuration, 1, 10), 1, 0.5f));
                Boost(boostParams);
            }

            // Outside play mode a plain prefab instance is made. In play the spline comes from the
            // pool.
            Component splineComponent;
            if(!Application.isPlaying)
            {
                splineComponent = Instantiate<Spline>(
                    splinePrefab,
                    transform);
            }
            else
            {
                splineComponent = AAPoolManager.instance.GetNewSpline(transform);
            }
            // Copies the drawn mesh into the second spline, which becomes the left side of the
            // arm.
            splineComponent.GetComponent<MeshAlongSplineV2>().CopySplineMesh(rightSpline.gameObject.GetComponent<MeshAlongSplineV2>(), false);
            var leftSplineTransform = splineComponent.transform;
            // The copy takes the drawn spline's world placement before both are reparented.
            leftSplineTransform.position = rightArmTransform.position;
            leftSplineTransform.rotation = rightArmTransform.rotation;
            leftSplineTransform.localScale = rightArmTransform.localScale;
            // Velocities are saved before the old arm is destroyed, and UpdateArm applies them
            // once the new arm is set up. This lets a redraw keep the racer's momentum; with no
            // arm (the first drawing, or after a respawn) there is none to keep.
            if (isArmCreated)
            {
                // Save must come before DestroyArm, because DestroyArm clears the arm that is
                // being read.
                SaveVelocities();
                DestroyArm();
            }
            else
            {
                veloBodySaved = angularVeloBodySaved = veloArmSaved = angularVeloArmSaved = Vector3.zero;
            }
            // The new arm sits at the arm parent's origin, and its hinge connects it to the body.
            arm = Instantiate(armPrefab, armParent);
            arm.transform.localPosition = Vector3.zero;
            arm.transform.localRotation = Quaternion.identity;
            arm.hingeJoint.connectedBody = rigidBody;
            isArmCreated = true;
            // worldPositionStays false keeps each spline's local values under the arm side
            // parents. UpdateArm later moves those parents to centre the meshes.
            rightArmTransform.SetParent(arm.rightArmParent, false);
            leftSplineTransform.SetParent(arm.leftArmParent, false);
            // Longer drawings make both parts heavier. For example, a ratio of 0.25 gives an arm
            // mass of 1.5 and a body mass of 1 + sqrt(1.25), about 2.12; over 0..1 the arm ranges
            // 1..2 and the body about 2..2.41.
            arm.rigidBody.mass = 1 + Mathf.Pow(armSpeedRatio, 1 / 2f);
            rigidBody.mass = 1 + Mathf.Pow(1 + armSpeedRatio, 1 / 2f);
            // A new arm gets the full stall time again.
            waitForArmToBreak = waitBeforArmBreaks.Get();
            // A build still running for a previous drawing is stopped so it cannot act on the new
            // arm.
            if (updateArmCoroutine != null)
                StopCoroutine(updateArmCoroutine);
            updateArmCoroutine = StartCoroutine(UpdateArm(rightArmTransform, leftSplineTransform));

            onPlayerSplineReady.Raise(rightSpline,GetIsPlayer ());
        }
        /// <summary>
        /// This finds the node farthest from the first node. Squared distances are compared and the
        /// square root is taken once at the end. The distance is clamped to maxLength, so the ratio
        /// stays within 0..1. For example, a farthest node 2.5 away with a maximum of 5 gives 0.5;
        /// a spline of one node gives 0.
        /// </summary>
        float GetSpeedRatio(Spline spline, float maxLength)
        {
            // Squared distances are stored in dist and maxDist inside the loop.
            maxDist = 0;
            if (spline.nodes.Count > 1)
            {
                for (int i = 1; i < spline.nodes.Count; i++)
                {
                    dist = (spline.nodes[0].Position - spline.nodes[i].Position).sqrMagnitude;
                    if (dist > maxDist)
                    {
                        maxDist = dist;
                    }
                }
            }
            dist = Mathf.Clamp(Mathf.Sqrt(maxDist), 0, maxLength);
            return dist / maxLength;
        }
        /// <summary>
        /// Any failure while building or revealing the arm removes the whole arm. isArmCreated
        /// becomes false, so the next drawing builds fresh with no saved momentum.
        /// </summary>
        void RestartEverythingSomethingWrong()
        {
            DestroyArm();
        }
        /// <summary>
        /// Returns what the arm reports after removing part of itself with a 0.05 step, or false
        /// when there is no arm.
        /// </summary>
        public bool DestroyArmsAnimated()
        {
            if(arm != null)
                return arm.DestroyPartOfTheArm(0.05f);
            return false;
        }
        /// <summary>
        /// Segment count reported by the arm, or 0 without one.
        /// </summary>
        public int GetArmsLength()
        {
            if(arm == null)
                return 0;
            return arm.GetArmsLength();
        }
        /// <summary>
        /// Moves each hand from under the arm to the parent of its side's arm parent before the arm
        /// plays its pose.
        /// </summary>
        public void HandsUp()
        {
            if(arm != null)
            {
                if(leftHand != null)
                    leftHand.transform.SetParent(arm.leftArmParent.parent);
                if(rightHand != null)
                    rightHand.transform.SetParent(arm.rightArmParent.parent);
                
                arm.HandsUp();
            }
        }
        /// <summary>
        /// Coroutines are stopped first so none of them runs against the arm after it is removed.
        /// </summary>
        public void DestroyArm()
        {
            if (updateArmCoroutine != null)
            {
                StopCoroutine(updateArmCoroutine);
            }
            if (showRenderersCoroutine != null)
            {
                StopCoroutine(showRenderersCoroutine);
            }
            if (showCollidersCoroutine != null)
            {
                StopCoroutine(showCollidersCoroutine);
            }
            updateArmCoroutine = null;
            showRenderersCoroutine = null;
            showCollidersCoroutine = null;
            if (isArmCreated)
            { 
                if (arm)
                {
                    // The motor is zeroed and the hinge disconnected before the arm is destroyed,
                    // so the body gets no more drive from it.
                    jointMotor = arm.hingeJoint.motor;
                    jointMotor.targetVelocity = 0;
                    jointMotor.force = 0;
                    arm.hingeJoint.motor = jointMotor;

                    arm.hingeJoint.connectedBody = null;
                    arm.DestroyArm();
                    arm = null;
                }
                isArmCreated = false;
                // Empty arrays make later length checks see zero segments instead of stale
                // renderers.
                meshRenderersLeft = new MeshRenderer[0];
                meshRenderersRight = new MeshRenderer[0];
                if (leftHand != null)
                {
                    // Killing the scale tweens before destruction stops DOTween from updating a
                    // destroyed transform.
                    leftHand.transform.DOKill();
                    Destroy(leftHand.gameObject);
                }
                if (rightHand != null)
                {
                    rightHand.transform.DOKill();
                    Destroy(rightHand.gameObject);
                }
                leftHand = null;
                rightHand = null;
            }
        }
        /// <summary>
        /// Builds the arm over several frames. It waits for segment renderers, centres each side on
        /// its parent, spawns hands, hides every segment, restores momentum, then hands over to the
        /// two reveal coroutines.
        /// </summary>
        IEnumerator UpdateArm(Transform rightSplineTransform, Transform leftSplineTransform)
        {
            isArmGrowing = true;
            Vector3 newPosition = Vector3.zero;
            MeshFilter defaultMeshFilter = null;
            // Up to five frames of waiting for each side's renderers to appear.
            int maxWait = 5;
            // Make sure the arm has not been destroyed yet.
            if (rightSplineTransform == null)
            {
                RestartEverythingSomethingWrong();
                yield break;
            }
            if (leftSplineTransform == null)
            {
                RestartEverythingSomethingWrong();
                yield break;
            }
            // Renderers are collected with inactive ones included, because segments may still be
            // inactive.
            if (rightSplineTransform)
            {
                meshRenderersRight = rightSplineTransform.GetComponentsInChildren<MeshRenderer>(true);
            }
            
            int meshRenderersRightLength = meshRenderersRight.Length;
            // Polls one frame at a time until segments exist or the five frames run out.
            while (meshRenderersRightLength == 0 && maxWait > 0)
            {
                yield return null;
                if (rightSplineTransform)
                {
                    meshRenderersRight = rightSplineTransform.GetComponentsInChildren<MeshRenderer>(true);
                }
                meshRenderersRightLength = meshRenderersRight.Length;
                maxWait--;
            }
            // If no segments appear, the coroutine stops and leaves the arm without renderers.
            if (meshRenderersRightLength == 0)
            {
                yield break;
            }
            // Waits until the first segment gives a non-zero centre or a mesh filter, whichever
            // comes first.
            while (newPosition == Vector3.zero && defaultMeshFilter == null)
            {
                if (meshRenderersRight[0])
                {
                    newPosition = meshRenderersRight[0].bounds.center;
                    defaultMeshFilter = meshRenderersRight[0].GetComponent<MeshFilter>();
                }
                yield return null;
            }
            if (defaultMeshFilter)
            {
                // Bounds are recomputed so the renderer centre matches the mesh, and the collider
                // gets the same mesh.
                var mesh = defaultMeshFilter.mesh;
                if (mesh)
                {
                    mesh.RecalculateBounds();
                    var meshCollider = meshRenderersRight[0].GetComponentInChildren<MeshCollider>();
                    if (meshCollider)
                    {
                        meshCollider.sharedMesh = mesh;
                        //first instance at 0 position because of ths spline scale
                        newPosition = meshRenderersRight[0].bounds.center;
                        arm.rightArmParent.localPosition = Vector3.zero;
                        //then put the arm parent at the right position with the world coordinates
                        arm.rightArmParent.position = arm.rightArmParent.position + (arm.rightArmParent.position - newPosition);
                        maxWait = 5;
                        if (leftSplineTransform)
                        {
                            meshRenderersLeft = leftSplineTransform.GetComponentsInChildren<MeshRenderer>(true);
                        }
                        int meshRenderersLeftLength = meshRenderersLeft.Length;
                        while (meshRenderersLeftLength == 0 && maxWait > 0)
                        {
                            yield return null;
                            if (leftSplineTransform)
                            {
                                meshRenderersLeft = leftSplineTransform.gameObject.GetComponentsInChildren<MeshRenderer>(true);
                            }
                            meshRenderersLeftLength = meshRenderersLeft.Length;
                            maxWait--;
                        }
                        if (meshRenderersLeftLength == 0)
                        {
                            yield break;
                        }
                        defaultMeshFilter = meshRenderersLeft[0].GetComponent<MeshFilter>();
                        if (defaultMeshFilter)
                        {
                            mesh = defaultMeshFilter.mesh;
                            if (mesh)
                            {
                                mesh.RecalculateBounds();
                                meshCollider = meshRenderersLeft[0].GetComponentInChildren<MeshCollider>();
                                if (meshCollider)
                                {
                                    meshCollider.sharedMesh = mesh;
                                    //first instance at 0 position because of ths spline scale
                                    newPosition = meshRenderersLeft[0].bounds.center;
                                    arm.leftArmParent.localPosition = Vector3.zero;
                                    //then put the arm parent at the right position with the world coordinates
                                    arm.leftArmParent.position = arm.leftArmParent.position + (arm.leftArmParent.position - newPosition);
                                    // Hands are made only when hands are enabled and a prefab is
                                    // known.
                                    if (addHands.Get() &&  newHandPrefab != null)
                                    {
                                        rightHand = Instantiate(newHandPrefab);
                                        leftHand = Instantiate(newHandPrefab);
                                        rightHand.transform.SetParent(arm.transform, false);
                                        leftHand.transform.SetParent(arm.transform, false);
                                        OnHandsCreated?.Raise(this);
                                        isRightShoeActive = true;
                                        isLeftShoeActive = true;
                                        // Hands match the body skin's scale, or 1.75 when the body
                                        // has no SkinScale.
                                        SkinScale skinScale = playerBody.GetComponent<SkinScale>();
                                        if(skinScale)
                                        {
                                            rightHand.transform.localScale = Vector3.one * skinScale.scale;
                                            leftHand.transform.localScale = Vector3.one * skinScale.scale;
                                        }
                                        else
                                        {
                                            rightHand.transform.localScale = Vector3.one * 1.75f;
                                            leftHand.transform.localScale = Vector3.one * 1.75f;
                                        }
                                        float zAngle = 0;
                                        if(meshRenderersRight.Length > 1)
                                        {
                                            // Angle of the last segment from the one before it.
                                            // For example, dx = 1 and dy = 1 gives 45 degrees, and
                                            // the hand is turned to 135.
                                            zAngle = Mathf.Atan2(
                                            meshRenderersRight[meshRenderersRight.Length - 1].bounds.center.y
                                            - meshRenderersRight[meshRenderersRight.Length - 2].bounds.center.y,
                                            meshRenderersRight[meshRenderersRight.Length - 1].bounds.center.x
                                            - meshRenderersRight[meshRenderersRight.Length - 2].bounds.center.x)
                                            * Mathf.Rad2Deg;
                                        }

                                        // Each hand sits on the centre of its side's last segment.
                                        newPosition = meshRenderersRight[meshRenderersRight.Length-1].bounds.center;
                                        rightHand.transform.position = newPosition;
                                        rightHand.transform.localRotation = Quaternion.Euler(0,0,zAngle + 90);
                                        // Without two left segments the left hand keeps 180,
                                        // pointing opposite to the right hand's default of 0.
                                        zAngle = 180;
                                        if(meshRenderersLeft.Length > 1)
                                        {
                                            zAngle = Mathf.Atan2(
                                            meshRenderersLeft[meshRenderersLeft.Length - 1].bounds.center.y
                                            - meshRenderersLeft[meshRenderersLeft.Length - 2].bounds.center.y,
                                            meshRenderersLeft[meshRenderersLeft.Length - 1].bounds.center.x
                                            - meshRenderersLeft[meshRenderersLeft.Length - 2].bounds.center.x)
                                            * Mathf.Rad2Deg;
                                        }
                                        newPosition = meshRenderersLeft[meshRenderersLeft.Length - 1].bounds.center;
                                        leftHand.transform.position = newPosition;
                                        leftHand.transform.localRotation = Quaternion.Euler(0, 0, zAngle + 90);
                                        // Hands stay hidden until ShowMeshRenderers has revealed
                                        // every segment.
                                        rightHand.SetActive(false);
                                        leftHand.SetActive(false);
                                    }
                                    // Every segment is hidden so the reveal coroutines can show
                                    // them in order.
                                    for (int i = 0; i < meshRenderersRight.Length; i++)
                                    {
                                        if (meshRenderersRight[i])
                                        {
                                            meshRenderersRight[i].gameObject.SetActive(false);
                                        }
                                    }
                                    for (int i = 0; i < meshRenderersLeft.Length; i++)
                                    {
                                        if (meshRenderersLeft[i])
                                        {
                                            meshRenderersLeft[i].gameObject.SetActive(false);
                                        }
                                    }
                                    // Momentum returns only after the new arm is fully placed.
                                    ApplySavedVelocities();
                                    if (showRenderersCoroutine != null)
                                    {
                                        StopCoroutine(showRenderersCoroutine);
                                    }
                                    if (showCollidersCoroutine != null)
                                    {
                                        StopCoroutine(showCollidersCoroutine);
                                    }

                                    // The two coroutines run side by side. Renderers come in
                                    // batches, while colliders follow one segment per frame.
                                    showRenderersCoroutine = StartCoroutine(ShowMeshRenderers(rightSplineTransform, leftSplineTransform));
                                    showCollidersCoroutine = StartCoroutine(ShowMeshColliders(rightSplineTransform, leftSplineTransform));
                                }
                                else
                                {
                                    RestartEverythingSomethingWrong();
                                }
                            }
                            else
                            {
                                RestartEverythingSomethingWrong();
                            }
                        }
                        else
                        {
                            RestartEverythingSomethingWrong();
                        }
                    }
                    else
                    {
                        RestartEverythingSomethingWrong();
                    }
                }
                else
                {
                    RestartEverythingSomethingWrong();
                }
            }
            else
            {
                RestartEverythingSomethingWrong();
            }
        }

        /// <summary>
        /// Reveals segments from the first onward, speedUpArmDisplay pairs per frame. Each
        /// segment's collider gets its mesh and is switched off right away, then the arm receives
        /// the growing collider lists. For example, 12 segments at 4 per frame take 3 frames.
        /// </summary>
        IEnumerator ShowMeshRenderers(Transform rightSplineTransform, Transform leftSplineTransform)
        {
            int meshIndex = 0;
            List<Collider> rightColliderList = new List<Collider>();
            List<Collider> leftColliderList = new List<Collider>();
            // The segment count is read once. The right side sets the loop length, and a left
            // segment is shown only where its index is below both counts.
            var meshRenderersRightLength = meshRenderersRight.Length;
            while (meshIndex < meshRenderersRightLength)
            {
                for (int i = 0; i < speedUpArmDisplay.Get(); i++)
                {
                    if (meshRenderersRightLength > 0 && meshIndex < meshRenderersRightLength)
                    {
                        if (!meshRenderersRight[meshIndex])
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                        meshRenderersRight[meshIndex].gameObject.SetActive(true);
                        MeshFilter meshFilter = meshRenderersRight[meshIndex].GetComponent<MeshFilter>();
                        if (!meshFilter)
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                        Mesh mesh = meshFilter.mesh;
                        if (!mesh)
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                        mesh.RecalculateBounds();
                        MeshCollider meshCollider = meshRenderersRight[meshIndex].GetComponentInChildren<MeshCollider>(true);
                        if (!meshCollider)
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                        meshCollider.sharedMesh = mesh;
                        // Colliders are collected here and turned off, so they stay inactive until
                        // ShowMeshColliders reaches them.
                        rightColliderList.Add(meshCollider);
                        meshCollider.gameObject.SetActive(false);
                    }
                    int meshRenderersLeftLength = meshRenderersLeft.Length;
                    if (meshRenderersLeftLength > 0 && meshIndex < meshRenderersLeftLength)
                    {
                        if (!meshRenderersLeft[meshIndex])
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                        meshRenderersLeft[meshIndex].gameObject.SetActive(true);
                        MeshFilter meshFilter = meshRenderersLeft[meshIndex].GetComponent<MeshFilter>();
                        if (!meshFilter)
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                        Mesh mesh = meshFilter.mesh;
                        if (!mesh)
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }

                        mesh.RecalculateBounds();
                        MeshCollider meshCollider = meshRenderersLeft[meshIndex].GetComponentInChildren<MeshCollider>(true);
                        if (!meshCollider)
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                        meshCollider.sharedMesh = mesh;
                        leftColliderList.Add(meshCollider);
                        meshCollider.gameObject.SetActive(false);
                    }
                    // Index moves after each pair, and the batch ends early once the right side is
                    // done.
                    meshIndex++;
                    if (meshIndex >= meshRenderersRightLength)
                    {
                        break;
                    }
                }
                // Each frame passes the lists built so far, and these lists grow with every batch.
                arm.InitColliders(isPlayer, rightColliderList, leftColliderList);
                yield return null;
            }
            // After the last segment, the hands pop in from half size to their set scale with a
            // bounce.
            if(addHands.Get())
            {
                if(rightHand != null)
                {
                    rightHand.SetActive(true);
                    rightHand.transform.DOKill();
                    var scale = rightHand.transform.localScale;
                    rightHand.transform.localScale = Vector3.one * 0.5f;
                    rightHand.transform.DOScale(scale, 0.25f).SetEase(Ease.OutBounce);
                }
                
                if(leftHand != null)
                {
                    leftHand.SetActive(true);
                    leftHand.transform.DOKill();
                    var scaleleftHand = leftHand.transform.localScale;
                    leftHand.transform.localScale = Vector3.one * 0.5f;
                    leftHand.transform.DOScale(scaleleftHand, 0.25f).SetEase(Ease.OutBounce);
                }
            }
        }

        /// <summary>
        /// Turns on one collider pair per frame, starting one frame after the build. This is slower
        /// than the renderers, so the arm gains its physical shape gradually; 12 segments take 12
        /// frames.
        /// </summary>
        IEnumerator ShowMeshColliders(Transform rightSplineTransform, Transform leftSplineTransform)
        {
            int meshIndex = 0;
            var meshRenderersRightLength = meshRenderersRight.Length;
            while (meshIndex < meshRenderersRightLength)
            {
                yield return null;
                if (meshRenderersRightLength > 0 && meshIndex < meshRenderersRightLength)
                {
                    if (meshRenderersRight[meshIndex])
                    {
                        MeshCollider meshCollider = meshRenderersRight[meshIndex].GetComponentInChildren<MeshCollider>(true);
                        if (meshCollider)
                        {
                            meshCollider.gameObject.SetActive(true);
                            MeshFilter meshFilter = meshRenderersRight[meshIndex].GetComponent<MeshFilter>();
                            if (meshFilter)
                            {
                                Mesh mesh = meshFilter.mesh;
                                if (mesh)
                                {
                                    mesh.RecalculateBounds();
                                    meshCollider.sharedMesh = mesh;
                                    int meshRenderersLeftLength = meshRenderersLeft.Length;
                                    if (meshRenderersLeftLength > 0 && meshIndex < meshRenderersLeftLength)
                                    {
                                        if (!meshRenderersLeft[meshIndex])
                                        {
                                            RestartEverythingSomethingWrong();
                                            yield break;
                                        }
                                        meshCollider = meshRenderersLeft[meshIndex].GetComponentInChildren<MeshCollider>(true);
                                        if (!meshCollider)
                                        {
                                            RestartEverythingSomethingWrong();
                                            yield break;
                                        }
                                        meshCollider.gameObject.SetActive(true);
                                        meshFilter = meshRenderersLeft[meshIndex].GetComponent<MeshFilter>();
                                        if (!meshFilter)
                                        {
                                            RestartEverythingSomethingWrong();
                                            yield break;
                                        }
                                        mesh = meshFilter.mesh;
                                        if (!mesh)
                                        {
                                            RestartEverythingSomethingWrong();
                                            yield break;
                                        }
                                        mesh.RecalculateBounds();
                                        meshCollider.sharedMesh = mesh;
                                    }
                                }
                                else
                                {
                                    RestartEverythingSomethingWrong();
                                    yield break;
                                }
                            }
                            else
                            {
                                RestartEverythingSomethingWrong();
                                yield break;
                            }
                        }
                        else
                        {
                            RestartEverythingSomethingWrong();
                            yield break;
                        }
                    }
                    else
                    {
                        RestartEverythingSomethingWrong();
                        yield break;
                    }
                }
                else
                {
                    RestartEverythingSomethingWrong();
                    yield break;
                }
                meshIndex++;
            }
            // Only here does the arm count as fully grown, which lifts the halved limits in
            // DoUpdate.
            isArmGrowing = false;
        }
        void Apply(Joint j)
        {
            j.massScale = j.connectedBody.mass / rigidBody.mass;
            j.connectedMassScale = 1;
        }
        /// <summary>
        /// Adds to the limit offsets for the next DoUpdate only.
        /// </summary>
        public void ChangeVelocityLimits(Vector3 limit)
        {
            addedVelocityLimits = new Vector3(addedVelocityLimits.x + limit.x, addedVelocityLimits.y + limit.y, addedVelocityLimits.z + limit.z);
        }

        /// <summary>
        /// Adds to the velocity push for the next DoUpdate only.
        /// </summary>
        public void ChangeVelocity(Vector3 velocity)
        {
            addedVelocity = new Vector3(addedVelocity.x + velocity.x, addedVelocity.y + velocity.y, addedVelocity.z + velocity.z);
        }        
        /// <summary>
        /// Sets a push and equal limit offsets, then eases both to zero over the duration in
        /// fixed-update steps. Each tween step writes the current value back into the accumulators.
        /// </summary>
        public void TweenVelocity(Vector3 vel, float duration = 1)
        {
            addedVelocity = vel;
            addedVelocityLimits = vel;

            velocityTween?.Kill();
            velocityLimitsTween?.Kill();
            velocityTween = DOTween.To(() => addedVelocity, x => addedVelocity = x, Vector3.zero, duration).SetEase(Ease.InSine).SetUpdate(UpdateType.Fixed);

            velocityLimitsTween = DOTween.To(() => addedVelocityLimits, x => addedVelocityLimits = x, Vector3.zero, duration).SetEase(Ease.InSine).SetUpdate(UpdateType.Fixed);
        }

        /// <summary>
        /// Replaces any running boost. Velocity, limits and speed multiplier are eased linearly
        /// with the same duration, and each tween update feeds the current values into the per-call
        /// accumulators.
        /// </summary>
        public void Boost(List<Vector3> boostParams)
        {
            boostTweener?.Kill();
            boostVelocity = boostParams[0];
            boostLimits = boostParams[2];
            boostSpeedMultiplier = boostParams[4].x;
            // Velocity eases from [0] to [1]. The limit and multiplier tweens start together with
            // it.
            boostTweener = DOTween.To(() => boostVelocity, x => boostVelocity = x, boostParams[1], boostParams[4].z).SetEase(Ease.Linear).OnStart(() =>
            {
                DOTween.To(() => boostLimits, x => boostLimits = x, boostParams[3], boostParams[4].z).SetEase(Ease.Linear);

                DOTween.To(() => boostSpeedMultiplier, x => boostSpeedMultiplier = x, boostParams[4].y, boostParams[4].z).SetEase(Ease.Linear);
            })
            .OnUpdate(() =>
            {
                // Feeds the current values into the accumulators. Because of this, a boost acts
                // only through the DoUpdate calls that run while it lasts.
                ChangeVelocity(boostVelocity);
                ChangeVelocityLimits(boostLimits);
                speedRatioMultiplier *= boostSpeedMultiplier;
            })
            .OnComplete(() =>
            {
                // Clearing the field lets CreateNewArms start another boost.
                boostTweener?.Kill();
                boostTweener = null;
            });
        }

        /// <summary>
        /// Per-step driver. It runs only while the game is started and the racer is active, and it
        /// must see the accumulators before they are reset at its end.
        /// </summary>
        public virtual void DoUpdate(bool gameIsStarted)
        {
            if (!gameIsStarted || !isActive)
            {
                return;
            }
            if (isArmCreated)
            {
                // Extra downward push that grows with the speed upgrade. For example, an upgrade
                // of 0.5 adds 0.05 down per call.
                AddVelocity(arm.rigidBody, addedVelocity + Vector3.down * Getupgrade_speedValue() * 0.1f);
            }
            AddVelocity(rigidBody, addedVelocity + Vector3.down * Getupgrade_speedValue() * 0.1f);

            // Base limits plus this call's additions, then clamped so the x range stays around
            // zero and the y cap stays at zero or above.
            newLimits = new Vector3(velocityLimits.Get().x + addedVelocityLimits.x, velocityLimits.Get().y + addedVelocityLimits.y, velocityLimits.Get().z + addedVelocityLimits.z);
            if (newLimits.x > 0)
            {
                newLimits.x = 0;
            }
            if (newLimits.y < 0)
            {
                newLimits.y = 0;
            }
            if (newLimits.z < 0)
            {
                newLimits.z = 0;
            }
            // While the arm is still growing, both bodies get half the limits.
            if(isArmGrowing)
            {
                
                if(isArmCreated)LimitVelocity(arm.rigidBody, newLimits * 0.5f);
                LimitVelocity(rigidBody, newLimits * 0.5f);
            }
            else
            {
                if(isArmCreated)LimitVelocity(arm.rigidBody, newLimits);
                LimitVelocity(rigidBody, newLimits);
            }
            if (isArmCreated && raceIsStarted)
            {
                jointMotor = arm.hingeJoint.motor;
                // Target = (min + (max - min) * speedRatio) * speedRatioMultiplier, plus for
                // opponents the current target times (1 - AiMultiplier). At 1.5 that adds -0.5
                // times the current value. The lerp step is deltaTime / armLerpRotation, so 0.02 /
                // 0.2 closes 10% of the gap.
                jointMotor.targetVelocity = Mathf.Lerp(jointMotor.targetVelocity, (minMaxRotVelocity.Get()[0] + (minMaxRotVelocity.Get()[1] - minMaxRotVelocity.Get()[0]) * speedRatio) * speedRatioMultiplier + (!isPlayer ? jointMotor.targetVelocity * (1 - AiMultiplier) : 0), 1 / armLerpRotation.Get() * Time.deltaTime);
                // Force follows the same scheme, divided by the arm mass in both target and step,
                // so heavier arms get less force and approach it more slowly.
                jointMotor.force = Mathf.Lerp(jointMotor.force, (minMaxRotForce.Get()[0] + (minMaxRotForce.Get()[1] - minMaxRotForce.Get()[0]) * speedRatio) * speedRatioMultiplier
                * (1 / (arm.rigidBody.mass) + (!isPlayer ? jointMotor.force * (1 - AiMultiplier) : 0)), 1 / (arm.rigidBody.mass) * (1 / armLerpRotation.Get()) * Time.deltaTime);
                arm.hingeJoint.useMotor = true;
                arm.hingeJoint.motor = jointMotor;
                // Change in the arm's z angle since the last call, times 100 and truncated. For
                // example, a turn of 0.15 degrees gives 15.
                currentArmRotation = (int)Mathf.Abs((arm.transform.localRotation.eulerAngles.z - lastArmRotation) * 100);
                // The cast truncates the distance before the multiply, so this is 0 for less than
                // one unit of movement and a multiple of 100 otherwise.
                currentPlayerPos = (int)(transform.position - lastPlayerPos).magnitude * 100;
                if (isArmCreated)
                {
                    // Stalled means barely turning, or turning slowly while the racer stays in
                    // place. Each break halves the allowed wait, from 1 s to 0.5 s to 0.25 s, and
                    // movement eases it back by 1% per call.
                    if (currentArmRotation < 20 || (currentArmRotation < 50 && currentPlayerPos < 1))
                    {
                        armBreakTimer += Time.deltaTime;
                        if (armBreakTimer > waitForArmToBreak)
                        {
                            waitForArmToBreak *= 0.5f;
                            armBreakTimer = 0;
                            arm.DestroyCollisionParts(isPlayer);
                        }
                    }
                    else
                    {
                        armBreakTimer = 0;
                        waitForArmToBreak = Mathf.Lerp(waitForArmToBreak, waitBeforArmBreaks.Get(), 0.01f);
                    }
                }
                lastArmRotation = arm.transform.localRotation.eulerAngles.z;
                lastPlayerPos = transform.position;
            }
            // Resetting here limits each boost or Change call to the single DoUpdate that follows
            // it.
            addedVelocityLimits = Vector3.zero;
            addedVelocity = Vector3.zero;
            speedRatioMultiplier = 1;
            // Bounds are checked every tenth frame. Leaving them below or to either side triggers
            // a respawn.
            if (Time.frameCount % 10 == 0)
            {
                if (transform.position.y < level.gameOverPositionY || transform.position.x < level.gameOverPositionXMin || transform.position.x > level.gameOverPositionXMax)
                {
                    RespawnPlayer();
                }
            }
        }

        void AddVelocity(Rigidbody rb, Vector3 speed)
        {
            rb.velocity += speed;
        }

        /// <summary>
        /// Clamps x between limits.x and limits.z, caps upward y only, and zeroes z to keep motion
        /// in the XY plane. For example, limits (-5, 8, 20) turn (25, 12, 3) into (20, 8, 0).
        /// </summary>
        void LimitVelocity(Rigidbody rb, Vector3 limits)
        {
            var limitedVelocity = rb.velocity;
            limitedVelocity.x = Mathf.Clamp(limitedVelocity.x, limits.x, limits.z);
            if (limitedVelocity.y > limits.y)
            {
                limitedVelocity.y = limits.y;
            }
            limitedVelocity.z = 0;
            rb.velocity = limitedVelocity;
        }

        /// <summary>
        /// Handler for skin selection. It turns hands on for every racer but changes the body only
        /// for the player and a non-null skin.
        /// </summary>
        public void UpdateSkin(Skin _skin)
        {
            usingBigSkin = false;
            addHands.Set(true);
            if (isPlayer == false)
            {        
                return;
            }
            if (_skin == null)
            {
                return;
            }
            if (_skin.previewPrefab)
            {
                if (playerBody != null)
                {
                    // The old body is destroyed and a new one made from the skin preview at the
                    // racer's origin.
                    Destroy(playerBody.gameObject);
                }

                playerBody = Instantiate(_skin.previewPrefab, transform).transform;
                playerBody.localPosition = Vector3.zero;
                playerBody.localRotation = Quaternion.identity;
                var skinScale = playerBody.GetComponent<SkinScale>();
                if (skinScale)
                {
                    playerBody.localScale = Vector3.one * skinScale.scale;
                    // Scales above 1.1 count as big. A missing SkinScale gives the 1.25 default,
                    // which also counts as big.
                    if (skinScale.scale > 1.1f)
                    {
                        usingBigSkin = true;
                    }
                }
                else
                {
                    usingBigSkin = true;
                    playerBody.localScale = Vector3.one * 1.25f;
                }
            }
            // A skin with its own shoe uses it for hands and counts as big. Otherwise the default
            // hand prefab is used.
            if(_skin.shoe != null)
            {
                usingBigSkin = true;
                newHandPrefab = _skin.shoe;
            }
            else
            {
                newHandPrefab = handPrefab;
            }
            if (playerBody != null)
            {
                onSkinUpdated.Raise(playerBody.gameObject,GetIsPlayer ());
            }
        }
        /// <summary>
        /// Applies the body and shoe passed to Init. Unlike UpdateSkin, it deactivates the old body
        /// instead of destroying it, and it does not clear usingBigSkin first.
        /// </summary>
        private void DOUpdateSkin(GameObject bodyPrefab, GameObject shoePrefab)
        {
            addHands.Set(true);
            if (bodyPrefab != null)
            {
                if (playerBody != null)
                {
                    playerBody.gameObject.SetActive(false);
                }

                playerBody = Instantiate(bodyPrefab, transform).transform;
                playerBody.localPosition = Vector3.zero;
                playerBody.localRotation = Quaternion.identity;
                var skinScale = playerBody.GetComponent<SkinScale>();
                if (skinScale)
                {
                    playerBody.localScale = Vector3.one * skinScale.scale;
                    if (skinScale.scale > 1.1f)
                    {
                        usingBigSkin = true;
                    }
                }
                else
                {
                    playerBody.localScale = Vector3.one * 1.25f;
                    usingBigSkin = true;
                }
            }
            if(shoePrefab != null)
            {
                usingBigSkin = true;
                newHandPrefab = shoePrefab;
            }
            else
            {
                newHandPrefab = handPrefab;
            }
            if (playerBody != null)
            {
                onSkinUpdated.Raise(playerBody.gameObject, GetIsPlayer());
            }
        }
        /// <summary>
        /// True while a hand built by UpdateArm is still attached. The Kill methods clear them.
        /// </summary>
        public bool isRightShoeActive = false;
        public bool isLeftShoeActive = false;
        /// <summary>
        /// Acts only when the flag matches this racer. It turns the left hand into a loose physics
        /// object: collider on, a light rigidbody added, and the reference dropped so DestroyArm no
        /// longer destroys it.
        /// </summary>
        public void KillLeftShoe(bool isPlayer)
        {
            if(this.isPlayer != isPlayer)
            {
                return;
            }
            if(leftHand != null)
            {
                var col1 = leftHand.GetComponent<Collider>();
                if(col1 != null)col1.enabled = true;
                var rig1 = leftHand.AddComponent<Rigidbody>();
                if(rig1 != null) rig1.mass = 0.01f;
            }
            leftHand = null;
            isLeftShoeActive = false;
        }
        /// <summary>
        /// Same as KillLeftShoe for the right hand.
        /// </summary>
        public void KillRightShoe(bool isPlayer)
        {
            if(this.isPlayer != isPlayer)
            {
                return;
            }
            if(rightHand != null)
            {
                var col1 = rightHand.GetComponent<Collider>();
                if(col1 != null)col1.enabled = true;
                var rig1 = rightHand.AddComponent<Rigidbody>();
                if(rig1 != null) rig1.mass = 0.01f;
            }
            rightHand = null;
            isRightShoeActive = false;
        }
        /// <summary>
        /// Takes effect on the next arm built, when UpdateArm clones the prefab.
        /// </summary>
        public void ForceShoesPrefab(GameObject shoe)
        {
            newHandPrefab = shoe;
        }

        /// <summary>
        /// Returns null without an arm; otherwise the spline on the right arm side, which is the
        /// one the player drew.
        /// </summary>
        public Spline GetCurrentSpline()
        {
            if(arm == null)
            {
                return null;
            }
            return rightArmTransform.GetComponent<Spline>();
        }
        /// <summary>
        /// Level bands: up to 10 gives 0, 11 to 30 gives 1, 31 to 50 gives 2, 51 to 100 gives 3,
        /// and anything above gives 4.
        /// </summary>
        public int GetInterval()
        {
            if (SOSingleton<CurrentLevel>.instance.currentLevel <= 10)
            {
                return 0;
            }

            if (SOSingleton<CurrentLevel>.instance.currentLevel > 10 && SOSingleton<CurrentLevel>.instance.currentLevel <= 30)
            {
                return 1;
            }

            if (SOSingleton<CurrentLevel>.instance.currentLevel > 30 && SOSingleton<CurrentLevel>.instance.currentLevel <= 50)
            {
                return 2;
            }

            if (SOSingleton<CurrentLevel>.instance.currentLevel > 50 &&
                SOSingleton<CurrentLevel>.instance.currentLevel <= 100)
            {
                return 3;
            }

            return 4;
        }
    }
}
