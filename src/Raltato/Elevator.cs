/*
 * Carries the player on a platform. The first layer 9 collider to enter this trigger while no trip
 * is running starts a tween that moves the platform to endPos and pulls the player's PlayerBase
 * root along. After waitBeforeMovingBack, a second tween moves the platform back to this object's
 * position at trigger time. _elevatorActive stays true until that return completes, so entries
 * during a trip are ignored.
 */
using TalroDor.DrawClimber;
using DG.Tweening;
using UnityEngine;

namespace Raltato
{
    public class Elevator : MonoBehaviour
    {
        public float elevatorSpeed = 1f;
        public float waitBeforeMovingBack = 1f;
        public Transform endPos;
        public Transform platform;

        private bool _elevatorActive = false;
        private Vector3 _beginPos;
        private Tween _elevatorTween;
        private Transform _player;

        void DoMove()
        {
            _elevatorTween?.Kill();
            _elevatorTween = platform.DOMove(endPos.position, elevatorSpeed)
                .SetSpeedBased()
                .SetEase(Ease.Linear)
                .OnUpdate(() =>
                {
                    // Progress runs from 0 to 1, so the factor runs from 0 to 2. At a quarter of
                    // the trip it closes half the remaining gap. Lerp clamps t at 1, so from
                    // halfway on the player sits exactly 0.3 above the platform.
                    var lerpFactor = 2f * _elevatorTween.position / _elevatorTween.Duration();
                    _player.position = Vector3.Lerp(_player.position, platform.position + Vector3.up * 0.3f, lerpFactor);
                })
                .OnComplete(() =>
                {
                    _elevatorTween?.Kill();
                    _elevatorTween = platform.DOMove(_beginPos, elevatorSpeed)
                        .SetSpeedBased()
                        .SetEase(Ease.Linear)
                        .SetDelay(waitBeforeMovingBack)
                        .OnComplete(() =>
                        {
                            _elevatorActive = false;
                        });
                });
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!_elevatorActive && other.gameObject.layer == 9)
            {
                _elevatorActive = true;
                _player = other.transform.GetComponentInParent<PlayerBase>().transform;
                _beginPos = transform.position;
                DoMove();
            }
        }

        private void OnDestroy()
        {
            _elevatorTween?.Kill();
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, endPos.position);
        }
    }
}
