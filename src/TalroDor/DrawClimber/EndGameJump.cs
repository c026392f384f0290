/*
 * Drives the final ramp jump and its landing reward. The first Player-tagged PlayerBase entering
 * the trigger claims the ramp and records its x speed. For the controlled player the camera moves
 * and clouds appear, unless the opponent already finished first with DEFEAT_FASTER on. Until the
 * jump, ONUpdate keeps a first-finishing racer moving. EndGameJumpStart calls DoJump, which turns
 * the recorded speed into a launch force, breaks the arms apart over time and widens the field of
 * view. Arrival zones report coin values through OnArrival. Once the controlled player comes to
 * rest, ONUpdate credits the last value once and raises the win event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Sound;
using TalroDor.Internal.UI;

namespace TalroDor.DrawClimber
{
    public class EndGameJump : MonoBehaviour
    {
        [Serializable]
        public class ArrivalDatas
        {
            public EndGameJumpArrival Arrival;
            public int Coins;
            public Color InactiveColor;
            public Color ActiveColor;
        }


        /// <summary>
        /// Lowest x speed a first-finishing racer may have before the jump.
        /// </summary>
        private const float MIN_VELOCITY_X = 2f;
        private const float MAX_CAMERA_JUMP_FOV = 50f;
        private const float CAMERA_FOV_CHANGE_ANIM_SPEED = 1f;
        private const float CAMERA_FOV_CHANGE_DURATION = 1f;
        private const float ARM_DESTROY_PART_DELAY = 0.1f;

        /// <summary>
        /// Jump force range; MaxPlayerSpeeed is the entry speed at which full force is used.
        /// </summary>
        public int MinJumpPower = 1000;
        public int MaxJumpPower = 10000;
        public int MaxPlayerSpeeed = 10;

        public AAGameEvent onWinAnimationDone;
        public GameObject Clouds;
        public List<ArrivalDatas> Arrivals;
        public GameObject BoostFX;
        public EndGameStadiumManager StadiumManagerPrefab;
        public Transform StadiumParent;

        [SerializeField]
        private GlobalBool IN_CHRONO_MODE = null;

        [SerializeField]
        private GlobalBool isOldDevice = null;


        Vector3 cameraPositionStartPosition = new Vector3(-10, 4, -3.25f);
        Vector3 cameraPointAxis = new Vector3(-0.16f, 0, 1);
        Vector3 cameraJumpPosition = new Vector3(-12.25f, 12f, 3.2f);
        Vector3 cameraJumpPointAxis = new Vector3(0, 0.1f, 1);

        /// <summary>
        /// _started marks the claim, _hasJump the launch, and _isArrived that the reward was given.
        /// </summary>
        private bool _started;
        private bool _hasJump;
        private bool _isArrived;
        private PlayerBase _player;
        private float _initialSpeed;
        private int _coinsEarned;
        private EndGameStadiumManager _stadiumManager;

        [SerializeField]
        List<GameObject> toActivateWhenEntered;

        private bool soundClapDone;
        private bool soundOhhDone;

        private void Awake()
        {
            Clouds.SetActive(false);

            // Init datas
            foreach (ArrivalDatas d in Arrivals)
            {
                // Zones must be initialised before any trigger fires; without _endGameJump a zone
                // ignores players.
                d.Arrival.Init(this, d.Coins, d.InactiveColor, d.ActiveColor);
            }

            BoostFX.SetActive(false);
        }

        private void Start()
        {
            if (!IN_CHRONO_MODE.value && !isOldDevice.value)
            {
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (_started || !other.CompareTag("Player"))
            {
                return;
            }

            PlayerBase p = other.gameObject.GetComponentInParent<PlayerBase>();
            if (p == null)
            {
                return;
            }

            _player = p;
            _started = true;
            // Only the x component is kept; DoJump later converts it into jump strength.
            _initialSpeed = _player.rigidBody.velocity.x;


            if (p.GetIsPlayer())
            {
                // The camera change is skipped only when GameManager and the opponent exist, the
                // opponent finished first, and DEFEAT_FASTER is on.
                if (!GameManager.instance || !GameManager.instance.opponent || !GameManager.instance.opponent.finishedFirst || !ABTestHandler.instance.DEFEAT_FASTER)
                {
                    if (ABTestHandler.instance.CAM_FARTHER)
                    {
                        Transform t = GameManager.instance.smoothLookAt.transform.parent;
                        // Dividing by 0.4 scales the rig by 2.5 over 0.5s, for example from 1 to
                        // 2.5.
                        t.DOScale(t.localScale / 0.4f, 0.5f);
                    }
                    GameManager.instance.ConfigureNewSmoothLookAtLocal(_player.transform, 5, cameraPositionStartPosition, 1, cameraPointAxis);
                    Clouds.SetActive(true);

                }
            }

            // The effect follows the player, centred on it at unit local scale.
            BoostFX.transform.SetParent(_player.transform);
            BoostFX.transform.localScale = Vector3.one;
            BoostFX.transform.localPosition = Vector3.zero;
        }


        public void ONUpdate(bool gameStarted)
        {


            // Before the jump, only a racer that finished first is driven and boosted.
            if (!_hasJump && _player != null && _player.finishedFirst)
            {
                _player?.DoUpdate(true);
                BoostFX?.SetActive(true);
                if (_player && _player.rigidBody && _player.finishedFirst && _player.rigidBody.velocity.x < MIN_VELOCITY_X)
                {
                    // Replaces the whole velocity, including y=1 and z=0. For example, an x speed
                    // of 1.5 becomes (2,1,0).
                    _player.rigidBody.velocity = new Vector3(MIN_VELOCITY_X, 1, 0);
                }
            }
            else if (_hasJump && !_isArrived && _player && _player.rigidBody)
            {
                // Counts as landed when the body sleeps or its speed is at most about 0.316
                // (squared magnitude ≤ 0.1).
                if (_player.rigidBody.IsSleeping() || _player.rigidBody.velocity.sqrMagnitude <= 0.1f)
                {
                    // _isArrived is set only in this branch, so for other racers the check repeats
                    // every update.
                    if (_player.GetIsPlayer() && _player.finishedFirst)
                    {
                        if (!soundClapDone && GameManager.instance.canPlayFxPlayer)
                        {
                            SoundManager.PlayFX("SOUND CLAP");
                            soundClapDone = true;
                        }

                        HapticHelper.MediumImpact();

                        _isArrived = true;
                        // Adds the value from the last zone touched, or 0 if no zone reported.
                        RewardManager.instance.coinsEarned += _coinsEarned;
                        onWinAnimationDone?.Raise();

                    }

                }
            }
        }

        public void DoJump()
        {
            if (_hasJump)
            {
                return;
            }

            HapticHelper.MediumImpact();

            _hasJump = true;
            // p = min(1, speed/10). A speed of 5 gives p 0.5 and a force of 1000 + 0.5 × 9000 =
            // 5500. A negative speed clamps to 1000 because Lerp clamps t.
            float p = Mathf.Min(1, _initialSpeed / MaxPlayerSpeeed);
            float jump = Mathf.Lerp(MinJumpPower, MaxJumpPower, p);

            // The arms are broken for any racer, whether or not it finished first.
            StartCoroutine(DestroyRoutine());

            if (_player.finishedFirst)
            {
                if (!soundOhhDone && GameManager.instance.canPlayFxPlayer)
                {
                    SoundManager.PlayFX("SOUND OHH");
                    soundOhhDone = true;
                }

                // Equal x and y components launch the racer at 45 degrees.
                _player.rigidBody.AddForce(new Vector3(jump, jump, 0));

                if (_player.GetIsPlayer())
                {
                    // Change camera
                    GameManager.instance.ConfigureNewSmoothLookAtLocal(_player.transform, 5, cameraJumpPosition, 2, cameraJumpPointAxis);

                    // Camera follow anim
                    float cameraJumpFov = Mathf.Lerp(0, MAX_CAMERA_JUMP_FOV, p);
                    Camera cam = GameManager.instance.smoothLookAt.GetComponent<Camera>();
                    float originalFov = cam.fieldOfView;
                    cam.DOFieldOfView(originalFov + cameraJumpFov, CAMERA_FOV_CHANGE_DURATION);
                    // The reverse tween waits 2s, so the view widens for 1s, holds for 1s, then
                    // returns over 1s.
                    cam.DOFieldOfView(originalFov, CAMERA_FOV_CHANGE_DURATION).SetDelay(2);
                }
            }
        }

        private IEnumerator DestroyRoutine()
        {
            // Removes one part every 0.1s while DestroyArmsAnimated returns true, then DestroyArm
            // clears what is left.
            while (_player != null && _player.DestroyArmsAnimated())
            {
                yield return new WaitForSeconds(ARM_DESTROY_PART_DELAY);
            }

            if (_player != null)
            {
                _player.DestroyArm();
            }
        }

        public void OnArrival(int coins)
        {
            if (_player != null && _player.GetIsPlayer())
            {
                HapticHelper.LightImpact();
            }
            // Overwritten on each arrival, so the last zone touched decides the reward.
            _coinsEarned = coins;
        }
    }
}
