/*
 * Turns EasyTouch touch and swipe events into UnityEvents for move start, move and move end,
 * converting swipe deltas from pixels to world units; OnGameHasStarted switches the subscriptions
 * on or off.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal {
    public class SwipeControlSystem : MonoBehaviour {

        [SerializeField]
        public OnMoveStartHandler onMoveStart;

        [System.Serializable]
        public class OnMoveStartHandler : UnityEvent { }

        [SerializeField]
        public OnMoveHandler onMove;

        [System.Serializable]
        public class OnMoveHandler : UnityEvent<Vector2> { }

        [SerializeField]
        public OnMoveEndHandler onMoveEnd;

        [System.Serializable]
        public class OnMoveEndHandler : UnityEvent { }

        public float fingerSpeedCoef = 1f;

        private Camera cam;
        private float screenToWorldCoef;
        private bool gameIsStarted;

        private Vector3 swipe;

        public void OnGameHasStarted (bool b) {
            gameIsStarted = b;

            // Removing first means repeated calls with true never add the handlers twice; removing
            // a handler that was never added has no effect.
            EasyTouch.On_TouchStart -= new EasyTouch.TouchStartHandler (OnTouchStart);
            EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler (On_TouchUp);
            EasyTouch.On_Swipe -= new EasyTouch.SwipeHandler (OnSwipe);

            if (b) {
                EasyTouch.On_TouchStart += new EasyTouch.TouchStartHandler (OnTouchStart);
                EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler (On_TouchUp);
                EasyTouch.On_Swipe += new EasyTouch.SwipeHandler (OnSwipe);
            }
        }

        private void Awake () {
            cam = Camera.main;
        }

        /// <summary>
        /// Pixels per world unit along X at this object's depth, measured by projecting a point one
        /// unit to its right; Awake's cached main camera must exist by now.
        /// </summary>
        private void Start () {
            var pos = cam.WorldToScreenPoint (transform.position);
            var pos2 = cam.WorldToScreenPoint (transform.position + new Vector3 (1, 0, 0));
            screenToWorldCoef = pos2.x - pos.x;
        }

        private void OnTouchStart (Gesture gesture) {
            this.onMoveStart.Invoke ();

        }

        private void On_TouchUp (Gesture gesture) {
            this.onMoveEnd.Invoke ();

        }

        private void OnSwipe (Gesture gesture) {
            if (gameIsStarted) {
                // Both axes divide by the horizontal scale: at 100 pixels per unit and
                // fingerSpeedCoef 1, a 50 by 20 pixel delta becomes (0.5, 0.2).
                swipe = new Vector3 (
                    gesture.deltaPosition.x / screenToWorldCoef * fingerSpeedCoef,
                    gesture.deltaPosition.y / screenToWorldCoef * fingerSpeedCoef
                );

                if(gameIsStarted)
                 this.onMove.Invoke (new Vector2 (swipe.x, swipe.y));
            }
        }
    }
}
