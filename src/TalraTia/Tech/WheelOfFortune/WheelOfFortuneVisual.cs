/*
 * Drives the wheel from the rewarded-video module's state. On Idle it rebuilds the slices from the
 * reward picker's candidates and scales the background. On Playing it spins the cursor toward a
 * slice holding the first picked reward. A timer moves the cursor on each tick and highlights the
 * slice under it; when the timer stops, the slices pulse, effects play and the module's Complete
 * is called. Slice objects are reused, so the list only grows, and any extra slices are hidden.
 */
namespace TalraTia.Tech.WheelOfFortune
{
    using System.Collections.Generic;
    using TalroDor.Internal;
    using TalraTia.Tech.RVModules;
    using TalraTia.Tech.Times;
    using UnityEngine;

    public class WheelOfFortuneVisual : RVModuleListener
    {
        [SerializeField]
        private bool isSizeCommon = true;

        [SerializeField]
        private float[] perSlicePercentage;

        [SerializeField]
        private int[] perSliceSizeInDegree;

        [SerializeField]
        private GameObject prefab;

        private List<WheelOfFortuneSlice> slices;

        [SerializeField]
        private WheelOfFortuneVisualData visual;

        [SerializeField]
        private WheelOfFortuneSequenceData sequence;

        [SerializeField]
        private Transform canvasGroupBackground;

        [SerializeField]
        private Transform sliceRoot;

        [SerializeField]
        private Transform cursorRoot;

        [SerializeField]
        private Animator lampsAnimator;

        [SerializeField]
        private ParticleSystem particlesReward;

        private Timer timer;

        private float startingAngle;

        private float completeRotation;

        private static readonly int s_Spin = Animator.StringToHash("Spin");
        
        private static readonly int s_Idle = Animator.StringToHash("Idle");

        public Transform Cursor
        {
            get
            {
                return this.cursorRoot;
            }
        }

        public override void Start()
        {
            this.slices = new List<WheelOfFortuneSlice>();
            this.timer = new Timer();
            base.Start();
        }

        protected override void OnStateChange(RVModuleState state)
        {
            switch (state)
            {
                case RVModuleState.Idle:
                    this.Refresh();
                    break;
                case RVModuleState.Playing:
                    this.Play(this.module.PickedRewards[0]);
                    break;
            }
        }

        private void Refresh()
        {
            this.RefreshSlices();
            this.RefreshVisual();
        }

        private void RefreshSlices()
        {
            // The picker's candidates are set up again before the list is read.
            this.module.RewardPicker.SetupCandidates(null);
            List<Candidate> _candidates = this.module.RewardPicker.Candidates;
            // Example: 8 candidates gives a fill of 0.125 and 45° steps; 7 give steps of about
            // 51.4°, each slice starting where the last one ends.
            float _sizePercentage = 1f / _candidates.Count;
            float _sizeDegree = 360 * _sizePercentage;
            float _currentDegree = 0;
            for (int i = 0, to = (_candidates.Count - slices.Count); i < to; i++)
            {
                GameObject _sliceGo = Instantiate(prefab, this.sliceRoot);
                this.slices.Add(_sliceGo.GetComponent<WheelOfFortuneSlice>());
            }

            for (int i = 0; i < this.slices.Count; i++)
            {
                bool _isActive = i < _candidates.Count;
                this.slices[i].gameObject.SetActive(_isActive);
                if (_isActive)
                {
                    // With per-slice sizes, both arrays need an entry for each candidate. The fill
                    // fraction sets a slice's MaxAngle while the degree array sets where the next
                    // slice starts, so the two must agree, for example 0.25 with 90.
                    if (!this.isSizeCommon)
                    {
                        _sizePercentage = perSlicePercentage[i];
                        _sizeDegree = perSliceSizeInDegree[i];
                    }
                    this.slices[i].Init(_candidates[i], _sizePercentage, _currentDegree, this.visual, i);
                    _currentDegree += _sizeDegree;
                }
            }
        }

        private void RefreshVisual()
        {
            Vector2 _sizeDelta = (this.canvasGroupBackground.transform as RectTransform).sizeDelta;
            // Scales the background so its width equals sizeInPixel: a rect 500 wide with a
            // sizeInPixel of 1000 gets a scale of 2.
            float _scale = this.visual.sizeInPixel / _sizeDelta.x;
            this.canvasGroupBackground.localScale = new Vector3(_scale, _scale, 1f);
            this.lampsAnimator.speed = 1f;
        }

        public void Play(int rewardId)
        {
            // A reward may fill several slices, and one of them is picked at random; pooled slices
            // left inactive keep a stale candidate and are skipped. rewardId must match at least
            // one shown slice, or indexing the empty list throws.
            List<int> _possibleChoice = new List<int>();
            for (int i = 0; i < slices.Count; i++)
            {
                if (this.slices[i].gameObject.activeSelf && this.slices[i].Candidate.id == rewardId)
                {
                    _possibleChoice.Add(i);
                }
            }

            int _randomChoice = _possibleChoice[UnityEngine.Random.Range(0, _possibleChoice.Count)];
            float _medianSliceAngle = this.slices[_randomChoice].MedianAngle;
            // Taking 360 minus the cursor's current z makes the negated start angle equal that z
            // modulo 360, so the spin begins without a jump.
            this.startingAngle = 360f - (this.cursorRoot.rotation.eulerAngles.z);
            // Example: 3 rotations and a median of 135° give 1305°. Negated, -1305° wraps to 135°,
            // the chosen slice's center.
            this.completeRotation = (this.sequence.rotation * 360f) + (360f - _medianSliceAngle);
            // Handlers are added on each Play, and OnStopped calls Unbind on the timer when the
            // spin ends.
            this.timer.Ticked += this.OnTick;
            this.timer.Stopped += this.OnStopped;
            this.timer.Start(sequence.duration);
            this.lampsAnimator.SetTrigger(s_Spin);
            HapticHelper.HeavyImpact();
        }

        private void OnTick(Timer _timer)
        {
            // LerpUnclamped lets a curve that goes beyond the range 0 to 1 overshoot the target
            // and swing back.
            float _currentAngle = Mathf.LerpUnclamped(this.startingAngle, this.completeRotation, this.sequence.curve.Evaluate(this.timer.PastNormalized));
            // Negating makes the cursor turn clockwise as the lerp grows.
            _currentAngle *= -1f;
            this.cursorRoot.rotation = Quaternion.Euler(0f, 0f, _currentAngle);
            // Lamp speed falls from 2 to 0 over the course of the spin.
            this.lampsAnimator.speed = (1 - timer.PastNormalized) * 2f;
            while (_currentAngle < 0f)
            {
                _currentAngle += 360f;
            }

            // The wrap brings the angle into [0, 360) to match the slice ranges, which begin at 0
            // for the first slice.
            _currentAngle %= 360f;
            for (int i = 0; i < this.slices.Count; i++)
            {
                // The comparison is strict, so an angle exactly on a border highlights neither
                // neighbor. Inactive pooled slices keep stale angles and are never highlighted.
                bool _isInAngleRange = this.slices[i].gameObject.activeSelf && (_currentAngle > this.slices[i].MinAngle && _currentAngle < this.slices[i].MaxAngle);
                this.slices[i].SwitchOverlayState(_isInAngleRange);
            }
        }

        private void OnStopped(Timer _timer)
        {
            this.lampsAnimator.SetTrigger(s_Idle);
            this.lampsAnimator.speed = 1f;
            for (int i = 0; i < this.slices.Count; i++)
            {
                // Only shown slices pulse. Since only the slice highlighted on the last tick still
                // has its overlay enabled, that is the one seen pulsing.
                if (slices[i].isActiveAndEnabled)
                {
                    this.slices[i].StartFadeInOut();
                }
            }

            // Calling Stop before Play restarts the burst if it is still running.
            this.particlesReward.Stop();
            this.particlesReward.Play();
            HapticHelper.Success();
            this.module.Complete();
            this.timer.Unbind();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The null check covers destruction before Start has created the timer.
            this.timer?.Dispose();
            this.slices.Clear();
        }
    }
}
