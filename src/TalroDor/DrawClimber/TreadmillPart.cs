using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// One object of a Treadmill, riding the Catmull-Rom segment from startPos to endPos; the
    /// points before and after bend it. When the treadmill cycles, CopyPart hands the segment on
    /// from part to part while each object keeps its own body, scale and rotation. A racer that
    /// touches a moving part is pushed along with it.
    /// </summary>
    public class TreadmillPart : MonoBehaviour
    {
        [HideInInspector] public bool isRigidbody;
        [HideInInspector] public Rigidbody rigidbody;
        [HideInInspector] public Vector3 startPos;
        [HideInInspector] public Vector3 endPos;
        [HideInInspector] public Vector3 prefabScale;
        [HideInInspector] public Quaternion prefabRotation;

        private Treadmill _treadmill;
        private float _velocityRatio;
        private float _velocityDuration;
        private Vector3 _before;
        private Vector3 _after;

        /// <summary>
        /// A missing point before p1 or after p2 is made by mirroring the segment, so the curve
        /// leaves or reaches that end straight along the chord.
        /// </summary>
        public void Init(Treadmill treadmill, float velRatio, float velDuration, Vector3? p0, Vector3 p1, Vector3 p2, Vector3? p3, Vector3 scale, Quaternion rot)
        {
            _treadmill = treadmill;
            _velocityRatio = velRatio;
            _velocityDuration = velDuration;

            startPos = p1;
            endPos = p2;
            _before = p0 ?? 2f * p1 - p2;
            _after = p3 ?? 2f * p2 - p1;

            prefabScale = scale;
            prefabRotation = rot;

            rigidbody = GetComponent<Rigidbody>();
            isRigidbody = rigidbody != null;
        }

        /// <summary>
        /// Takes the other part's segment; this object's body, scale and rotation stay its own.
        /// </summary>
        public void CopyPart(TreadmillPart other)
        {
            startPos = other.startPos;
            endPos = other.endPos;
            _before = other._before;
            _after = other._after;
        }

        /// <summary>
        /// startPos at 0, endPos at 1.
        /// </summary>
        public Vector3 GetCurvePosition(float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * (2f * startPos
                + (endPos - _before) * t
                + (2f * _before - 5f * startPos + 4f * endPos - _after) * t2
                + (3f * startPos - _before - 3f * endPos + _after) * t3);
        }

        /// <summary>
        /// The derivative of the curve, not normalized. Where it vanishes (a segment of zero length)
        /// the way from the point before to the point after is given instead.
        /// </summary>
        public Vector3 GetTangent(float t)
        {
            Vector3 tangent = 0.5f * ((endPos - _before)
                + 2f * (2f * _before - 5f * startPos + 4f * endPos - _after) * t
                + 3f * (3f * startPos - _before - 3f * endPos + _after) * t * t);
            if (tangent.sqrMagnitude < 1e-12f)
                tangent = _after - _before;
            return tangent;
        }

        /// <summary>
        /// The push is the part's own speed along its segment (one segment per cycle, the sign of
        /// AnimationSpeed giving the way) times the treadmill's velocityRatio, eased out over
        /// velocityDuration.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            if (_treadmill == null || !_treadmill.doAnimation || _velocityRatio == 0f)
                return;

            PlayerBase player = collision.gameObject.GetComponentInParent<PlayerBase>();
            if (player == null)
                return;

            player.TweenVelocity((endPos - startPos) * _treadmill.AnimationSpeed * _velocityRatio, _velocityDuration);
        }
    }
}
