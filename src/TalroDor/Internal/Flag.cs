/*
 * Pops a flag into view once: it starts hidden at zero scale and, on the first SHOW call, turns to
 * its shown angle.
 */
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal
{
    public class Flag : AAMonoBehaviour
    {
        public float rotationHidded;
        public float rotationShowned;
        public Transform transformToAnimate;

        bool isShown = false;

        /// <summary>
        /// Angles are applied around local Z, so a value of 90 becomes Euler (0, 0, 90).
        /// </summary>
        void Awake()
        {
            transform.localRotation = Quaternion.identity;
            transformToAnimate.localEulerAngles = rotationHidded * Vector3.forward;
            transformToAnimate.localScale = Vector3.zero;
        }

        public void SHOW()
        {
            // isShown blocks repeat calls, so a second SHOW neither restarts the rotation nor
            // resets the scale.
            if (!isShown)
            {
                isShown = true;
                transformToAnimate.localScale = Vector3.zero;
                transformToAnimate.localScale = Vector3.one;
                // The scale jumps to one at once, and only the Z rotation is tweened over half a
                // second.
                transformToAnimate.DOLocalRotate(rotationShowned * Vector3.forward, 0.5f);
            }
        }
    }
}
