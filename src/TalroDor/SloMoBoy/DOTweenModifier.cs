/*
 * Holds inspector settings for DOTween motion (distance and per-axis factor, duration, delay
 * range, loop count and type, ease or curve, relative flag) and an array of DOTweenAnimation
 * components. MoveObjectsFromCenter has an empty body, so calling it does nothing.
 */
using UnityEngine;
using DG.Tweening;

namespace TalroDor.SloMoBoy
{
    public class DOTweenModifier : MonoBehaviour
    {
        private float distMin = 1e+12f;

        public float moveDistance = 1f;
        public float moveCoef = 1.5f;
        public Vector3 moveFactor = Vector3.one;

        public float duration = 1f;

        public Vector3 originPosition;

        public Vector2 delayMinMax;

        /// <summary>
        /// In DOTween a loop count of -1 repeats forever, and a Yoyo loop plays each pass forward
        /// and then back.
        /// </summary>
        public int loops = -1;

        public Ease easing;

        public LoopType loopType = LoopType.Yoyo;

        public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        public bool relative = true;

        public bool useAnimationCurve = false;

        [HideInInspector]
        public DOTweenAnimation[] DotweenArray;

        private DOTweenAnimation DTAnim;

        private Vector3 DTAnimPos;

        public void MoveObjectsFromCenter()
        {
            
        }

        private Vector3 distancePos;
        private float dist, distMax;
        private GameObject go;
    }
}
