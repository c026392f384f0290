/*
 * Moves an icon along X between two reference transforms in proportion to a shared progression
 * value; in play mode it destroys itself when useThisIcon is false.
 */
using UnityEngine;

namespace TalroDor.Internal {
    public class UIRaceProgression : AAMonoBehaviour {

        [SerializeField]
        private Transform refPos0;

        Vector3 pos0;

        [SerializeField]
        private Transform refPos1;

        Vector3 distance;

        [SerializeField]
        private GlobalFloat progression;

        [SerializeField]
        private GlobalBool useThisIcon;

        private void Awake () {
            if (!Application.isPlaying) {
                isFirstEnabled = true;
                return;
            }
            if (Application.isPlaying && !useThisIcon.value) {
                Destroy (gameObject);
            }
        }

        void Init () {
            transform = gameObject.transform;
            distance = (refPos1.localPosition.x - refPos0.localPosition.x) * Vector3.right;
            pos0 = refPos0.localPosition;
        }

        /// <summary>
        /// Caches the start position and X distance on the first enable or disable, whichever comes
        /// first.
        /// </summary>
        private void OnEnable () {
            if (isFirstEnabled) {
                Init ();
                isFirstEnabled = false;
            }
        }
        private void OnDisable () {
            if (isFirstEnabled) {
                Init ();
                isFirstEnabled = false;
            }
        }

        private bool isFirstEnabled = true;

        /// <summary>
        /// Puts the icon back at the start and zeroes the shared progression.
        /// </summary>
        public void OnGameManagerStarted () {
            transform.localPosition = refPos0.localPosition;
            progression.value = 0;
        }

        public void OnUpdate () {
            SetUIPosition ();
        }

        void SetUIPosition () {
            // With refPos0 at x -100, refPos1 at x 100 and a progression of 0.25, the icon goes to
            // x -50, keeping refPos0's y and z.
            transform.localPosition = pos0 + progression.value * distance;
        }
    }
}
