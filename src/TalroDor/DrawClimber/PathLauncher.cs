/*
 * Carries a player along a Bezier curve by tweening a guide transform along it and dragging the
 * player's rigidbody after it on each fixed step. A launch needs both the player inside this
 * trigger and a spring hit, in either order: isEntered and hasTouched record each half, and
 * whichever arrives second starts it. Two static fields hold the current launcher for each side,
 * player or opponent, and a new launcher resets the previous one. After the path ends, a short
 * second tween shrinks the velocity limits to zero, and then the static slot is cleared.
 */
using TalroDor.SymmetryDrawing;
using UnityEngine;
using DG.Tweening;

namespace TalroDor.DrawClimber
{
    public class PathLauncher : MonoBehaviour
    {
        public BezierCurve bezierCurve;
        public Transform   rabbit;
        float              duration = 1f;
        public float       speed    = 1f;
        public EaseType    easingType;
        float              splineLength;
        int                layerPlayer;

        public float lerp          = 0.5f;
        public float splinePrecision = 0.05f;
        public float changeCameraSpeedTo = 0.1f; 
        float cameraSmoothTransformDefaultSpeed = 0.1f; 

        public bool launched;
        Tweener     tween;
        Tweener     tween2;
        PlayerBase  playerBase;
        bool        isEntered;
        bool        hasTouched;

        [HideInInspector]
        public static PathLauncher pathLauncherPlayer;
        [HideInInspector]
        public static PathLauncher pathLauncherOpponent;

        public SpringLauncher springLauncher;

        Vector3 lastPosition;
        Vector3 lastVelocity;
        Vector3 newLimits;

        bool launchAnimation;
        Vector3 lastRabbitPos;

        void Awake()
        {
            layerPlayer = LayerMask.NameToLayer("Player");
            splineLength = bezierCurve.GetCurveLength();
            if (speed > 0)
            {
                // Travel time scales with curve length: a length of 30 at speed 1 gives 2 seconds,
                // and a speed of zero or below keeps the 1-second default.
                duration = (splineLength / 15) / speed;
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // Ignores new entries while a launch is running or its tween still exists.
            if (isEntered || launched || tween != null) return;
            if (other.gameObject.layer == layerPlayer)
            {
                playerBase = other.gameObject.GetComponentInParent<PlayerBase>();
                if(playerBase != null)
                {
                    isEntered = true;
                    // The spring already fired before the player arrived, so this entry completes
                    // the pair and launches now.
                    if(hasTouched)
                    {
                        OnSpringCollision();
                    }
                }
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (isEntered)
            {
                if (other.gameObject.layer == layerPlayer)
                {
                    playerBase = other.gameObject.GetComponentInParent<PlayerBase>();
                    if (playerBase != null)
                    {
                        isEntered = false;
                    }
                }
            }
        }

        void ResetLauncher()
        {
            // Kill(false) stops a tween without firing its OnComplete callback.
            if(tween != null) tween.Kill(false);
            tween = null;
            if(tween2 != null) tween2.Kill(false);
            tween2 = null;
            isEntered = false;
            launched  = false;
            hasTouched = false;
        }

        public void ActivateNextLauncher()
        {
            // Starts a launch without a trigger entry, so it relies on playerBase having been set
            // by an earlier OnTriggerEnter.
            isEntered = true;
            launched = false;
            OnSpringCollision();
        }

        public void OnSpringCollision()
        {
            // Set before the guard, so a spring hit that comes before the trigger entry still
            // counts later.
            hasTouched = true;
            if (!isEntered || launched) return;
            if (playerBase.GetIsPlayer())
            {
                if (pathLauncherPlayer != null) pathLauncherPlayer.ResetLauncher();
                pathLauncherPlayer = this;
            }
            else
            {
                if (pathLauncherOpponent != null) pathLauncherOpponent.ResetLauncher();
                pathLauncherOpponent = this;
            }

            launched = true;

            var path = bezierCurve.CurveExtract(splinePrecision); //0.05 min 0.001 max precision
            // Places the guide at the first node before the path tween reads its starting
            // position.
            if(bezierCurve.bezierNodes.Length > 0) rabbit.transform.position = bezierCurve.bezierNodes[0].transform.position;
            playerBase.rigidBody.velocity = Vector3.zero;
            // These are wide velocity limits for the ride; after the path they tween to zero over
            // 0.25 seconds.
            newLimits = new Vector3(-2.5f, 2.5f, 2.5f);
            lastPosition = playerBase.transform.position;
            lastRabbitPos = rabbit.transform.position;
            launchAnimation = false;

            GameManager.instance.cameraSmoothTransform.positionSpeed = changeCameraSpeedTo;

            // The tween runs in fixed update so the rigidbody moves in step with physics, and
            // CustomEase replaces the built-in easing.
            tween = rabbit.DOPath(path.ToArray(),   
                            duration,
                            PathType.CatmullRom,
                            PathMode.Full3D
                ).
                SetEase(CustomEase).SetUpdate(UpdateType.Fixed).OnUpdate(() => {
                    playerBase.ChangeVelocityLimits(newLimits);
                    // Moves the body the fraction lerp of the way toward the guide on each step;
                    // 0.5 closes half the gap.
                    playerBase.rigidBody.MovePosition(Vector3.Lerp(playerBase.rigidBody.position, rabbit.position, lerp));
                    lastVelocity = rabbit.position - lastRabbitPos;
                    lastPosition = playerBase.transform.position;
                    // Velocity is the guide's displacement divided by the fixed step, so 0.1 units
                    // over 0.02 seconds gives 5 units per second and the player keeps that
                    // momentum when the tween ends. The Max guard avoids dividing by zero.
                    playerBase.rigidBody.velocity = lastVelocity * (1 / Mathf.Max(Time.fixedDeltaTime, .0000001f));
                    lastRabbitPos = rabbit.position;
                    if (!launchAnimation)
                    {
                        springLauncher.LaunchAnimation();
                        launchAnimation = true;
                    }
                }).OnComplete(()=>
                {
                    GameManager.instance.cameraSmoothTransform.positionSpeed = cameraSmoothTransformDefaultSpeed;
                    playerBase.ChangeVelocityLimits(newLimits);
                    float endXDrag = 0.25f;
                    // Clears tween and the flags; tween2 is assigned afterwards, so this reset
                    // leaves the drag-down tween running.
                    ResetLauncher();
                    tween2 = DOTween.To(() => newLimits, x => newLimits = x, new Vector3(0, 0, 0), endXDrag)
                    .SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).OnUpdate(() => {
                        playerBase.ChangeVelocityLimits(newLimits);
                        });
                        tween2.OnComplete(() =>
                        {
                            if (playerBase.GetIsPlayer())
                            {
                                // The slot is cleared only if no other launcher took it over
                                // during the drag-down.
                                if (pathLauncherPlayer == this)
                                {
                                    pathLauncherPlayer = null;
                                }
                            }
                            else
                            {
                                if (pathLauncherOpponent == this)
                                {
                                    pathLauncherOpponent = null;
                                }
                            }
                        });
                });
        }

        void OnDestroy()
        {
            playerBase = null;
            // ResetLauncher kills any running tweens, so their callbacks no longer reach the
            // cleared playerBase.
            ResetLauncher();
        }
        /// <summary>
        /// Matches DOTween's custom ease signature: progress time/duration is mapped from 0 to 1
        /// through the selected easing type, and the last two parameters are ignored.
        /// </summary>
        public float CustomEase(float time, float duration, float overshootOrAmplitude, float period)
        {
            return Easing.Ease(easingType, 0f, 1f, time/duration);
        }
    }
}
