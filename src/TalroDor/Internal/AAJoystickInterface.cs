/*
 * Drives an on-screen virtual joystick from EasyTouch gestures and reports direction and strength
 * through UnityEvents. In play mode, Awake takes the main camera, hides the joystick and sizes its
 * rects from the settings asset and the canvas reference height. The handlers get gestures only
 * after EnableTouch or EnableJoystick(true) subscribes them. A touch start places and shows the
 * base and thumb at the finger, and each swipe recomputes the offset, thumb position and speed and
 * fires onMove. Touch up fires onMoveEnd and hides the joystick; joystickSize, dragSize and
 * deadSize from UpdateJoystickSize feed all of the swipe math.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    [System.Serializable]
    [ExecuteInEditMode]
    public class AAJoystickInterface : MonoBehaviour
    {
        /// <summary>
        /// World-space width of the camera view at zDist; set by Init.
        /// </summary>
        private float screenWidthToWorldX = 1f;
        /// <summary>
        /// World units per screen pixel at zDist; it stays 1 until Init runs, so swipe offsets are
        /// raw pixels until then.
        /// </summary>
        private float ratioScreenToWorldX = 1;

        private float zDist;

        [SerializeField]
        private AAJoystickSettings settings;

        [SerializeField]
        public OnMoveStartHandler onMoveStart;
        [SerializeField]
        public OnMoveHandler onMove;
        [SerializeField]
        public OnMoveEndHandler onMoveEnd;

        [SerializeField]
        public CanvasGroup canvasGroup;
        [SerializeField]
        public RectTransform thumbTransform;

        [System.Serializable]
        public class OnMoveStartHandler : UnityEvent
        {
        }

        [System.Serializable]
        public class OnMoveHandler : UnityEvent<Vector2>
        {
        }

        [System.Serializable]
        public class OnMoveEndHandler : UnityEvent
        {
        }

        private Camera cam;
        private float screenToWorldCoef;

        /// <summary>
        /// Needs cam, which Awake assigns, so call it after Awake. Example: a view 10 world units
        /// wide on a 1080-pixel screen gives ratioScreenToWorldX = 10 / 1080 ≈ 0.00926.
        /// </summary>
        public virtual void Init(float zDistance)
        {
            // Both points are projected at zDistance from the camera.
            zDist = zDistance;
            screenWidthToWorldX = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, cam.pixelHeight / 2f, zDist)).x - cam.ScreenToWorldPoint(new Vector3(0, cam.pixelHeight / 2f, zDist)).x;
            ratioScreenToWorldX = screenWidthToWorldX / cam.pixelWidth;
        }

        float height = 1f;
        float width = 1f;
        float ratioWidth = 1f;

        /// <summary>
        /// Estimates screen size in inches as pixels over Screen.dpi, taking Android pixel counts
        /// from DisplayMetricsAndroid and falling back to Screen on any exception. ratioWidth is
        /// width over 2.3 inches, clamped to 2..4: 1080 pixels at 400 dpi is 2.7 in, 2.7 / 2.3 ≈
        /// 1.17, which is raised to 2.
        /// </summary>
        public virtual void ScreenInch()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    height = DisplayMetricsAndroid.HeightPixels / Screen.dpi;
                    width = DisplayMetricsAndroid.WidthPixels / Screen.dpi;
                }
                catch
                {
                    height = Screen.height / Screen.dpi;
                    width = Screen.width / Screen.dpi;
                }
            }
            else
            {
                height = Screen.height / Screen.dpi;
                width = Screen.width / Screen.dpi;
            }
            ratioWidth = width / 2.3f;
            if (ratioWidth < 2)
            {
                ratioWidth = 2;
            }
            if (ratioWidth > 4)
            {
                ratioWidth = 4;
            }
        }


        /// <summary>
        /// Exponential follow of a moving target with t = deltaTime * speed, where the remaining
        /// gap shrinks by exp(-t) per call. With a still target at 0 (v = 0) and pastPosition 10, t
        /// = 1 gives 0 + 10 * 0.368 ≈ 3.68.
        /// </summary>
        public virtual Vector3 SmoothApproach(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float speed)
        {
            float t = Time.deltaTime * speed;
            Vector3 v = (targetPosition - pastTargetPosition) / t;
            Vector3 f = pastPosition - pastTargetPosition + v;
            return targetPosition - v + f * Mathf.Exp(-t);
        }

        public virtual void Awake()
        {
            // The class also runs in edit mode, so this guard keeps camera lookup, hiding and
            // resizing to play mode.
            if (Application.isPlaying)
            {
                cam = Camera.main;

                Vector3 posO = cam.WorldToScreenPoint(transform.position);
                Vector3 posX = cam.WorldToScreenPoint(transform.position + new Vector3(1, 0, 0));
                // Screen pixels covered by one world unit along x at this object's position.
                screenToWorldCoef = posX.x - posO.x;

                HideJoystick();
                UpdateJoystickSize();
            }
        }

        private Vector2 screenSize = new Vector2();
        public RectTransform rectTransform;
        private float screenAspect;
        [SerializeField]
        private RectTransform thumbRect;
        public CanvasScaler canvasScaler;
        private float joystickSize = 0;
        private float dragSize = 0;
        private float deadSize = 0;
        /// <summary>
        /// Radii in settings are fractions of the canvas reference height, halved. With a reference
        /// height of 1920 and radii 0.055, 0.135 and 0.02, joystickSize is 52.8, dragSize is 52.8 +
        /// 129.6 = 182.4 and deadSize is 19.2. The base becomes 105.6 square and the thumb 0.5825
        /// of that, about 61.5.
        /// </summary>
        public virtual void UpdateJoystickSize()
        {
            screenSize = new Vector2Int(Mathf.Min(Screen.width, Screen.height), Mathf.Max(Screen.width, Screen.height));
            screenAspect = 1f * (screenSize.x / screenSize.y);

            joystickSize = canvasScaler.referenceResolution.y * settings.joystickRadius * 0.5f;
            dragSize = joystickSize + canvasScaler.referenceResolution.y * settings.dragRadius * 0.5f;
            deadSize = canvasScaler.referenceResolution.y * settings.deadRadius * 0.5f;

            rectTransform.sizeDelta = new Vector2(joystickSize * 2f, joystickSize * 2f);
            thumbRect.sizeDelta = settings.thumbRadius * rectTransform.sizeDelta;
        }

        public virtual void HideJoystick()
        {
            canvasGroup.alpha = 0f;
        }
        public virtual void ShowJoystick()
        {
            if (Application.isEditor)
            {
                canvasGroup.alpha = settings.canvasGroupAlpha;
            }
            else
            {
                canvasGroup.alpha = 0f;
            }
        }

        public virtual void EnableJoystick(bool enable)
        {
            if (enable)
            {
                EnableTouch();
            }
            else
            {
                DisableTouch();
            }
        }

        /// <summary>
        /// The EasyTouch events are static, so unsubscribing here stops callbacks reaching a
        /// disabled or destroyed joystick.
        /// </summary>
        public virtual void OnDisable()
        {
            if (Application.isPlaying)
            {
                DisableTouch();
            }
        }

        public virtual void OnDestroy()
        {
            if (Application.isPlaying)
            {
                DisableTouch();
            }
        }

        public virtual void EnableTouch()
        {
            // Removing first keeps repeated calls from adding the handlers twice; removing an
            // absent delegate does nothing.
            DisableTouch();

            EasyTouch.On_TouchStart += EasyTouchOnTouchStart;
            EasyTouch.On_TouchUp += EasyTouchOnTouchUp;
            EasyTouch.On_Swipe += EasyTouchOnSwipe;
        }

        public virtual void DisableTouch()
        {
            EasyTouch.On_TouchStart -= EasyTouchOnTouchStart;
            EasyTouch.On_TouchUp -= EasyTouchOnTouchUp;
            EasyTouch.On_Swipe -= EasyTouchOnSwipe;
        }

        private bool swipeDown = false;
        private Vector2 joystickPos;
        private Vector2 dif;
        private Vector2 difNorm;
        private float dist;
        private float thumbDist;
        private float speed;
        private Vector2 joystickPosLerp;
        private Vector2 dragPosLerp;
        private Vector2 swipePosLerp;
        /// <summary>
        /// Re-anchors at the finger and resets all three smoothed positions, so no easing carries
        /// over from the previous touch.
        /// </summary>
        public virtual void EasyTouchOnTouchStart(Gesture gesture)
        {
            swipeDown = true;

            onMoveStart.Invoke();

            startPosition = gesture.position;

            rectTransform.position = startPosition;
            thumbTransform.position = startPosition;

            joystickPosLerp = startPosition;
            dragPosLerp = startPosition;
            swipePosLerp = startPosition;

            ShowJoystick();
        }

        public virtual void EasyTouchOnTouchUp(Gesture gesture)
        {
            swipeDown = false;

            onMoveEnd.Invoke();
            HideJoystick();
        }

        private Vector2 startPosition;
        /// <summary>
        /// Smooths the finger position, measures its offset from startPosition and derives thumb
        /// travel and speed. The mode may then move startPosition before the base and thumb are
        /// placed and direction times speed is emitted.
        /// </summary>
        public virtual void EasyTouchOnSwipe(Gesture gesture)
        {
            joystickPos = gesture.position;
            joystickPosLerp = Vector2.Lerp(joystickPosLerp, joystickPos, settings.joysticklerp);

            dif = (joystickPosLerp - startPosition) * ratioScreenToWorldX;

            dist = dif.magnitude;
            thumbDist = Mathf.Clamp(dist, 0, joystickSize) / joystickSize;
            // Speed rises linearly from 0 at the dead radius to 1 at the joystick radius. With
            // joystickSize 52.8 and deadSize 19.2, a 36-unit offset gives (36 - 19.2) / 33.6 =
            // 0.5, and any offset past 52.8 gives 1.
            speed = (Mathf.Clamp(dist, 0, joystickSize) - deadSize) / (joystickSize - deadSize);

            if (speed < 0)
            {
                speed = 0;
            }

            // Swipe mode replaces that speed with how far the eased anchor trails the finger,
            // times swipeCoef and capped at swipeMaxSpeed, so it can exceed 1. The anchor then
            // eases toward the finger and becomes the new start.
            if (settings.joystickMode == JOYSTICK_MODE.SWIPE)
            {
                speed = (swipePosLerp - joystickPosLerp).magnitude / joystickSize * settings.swipeCoef;
                if (speed > settings.swipeMaxSpeed)
                {
                    speed = settings.swipeMaxSpeed;
                }

                swipePosLerp = Vector2.Lerp(swipePosLerp, joystickPosLerp, settings.swipeLerp);

                startPosition = swipePosLerp;
            }
            else if (settings.joystickMode == JOYSTICK_MODE.DRAG)
            {
                // The base moves only once the finger is beyond dragSize. It eases toward a point
                // one unit from the finger on the base's side, at a rate of dragLerp per second.
                if (dist > dragSize)
                {
                    dragPosLerp = Vector2.Lerp(dragPosLerp, joystickPosLerp + (startPosition - joystickPosLerp).normalized, settings.dragLerp * Time.deltaTime);
                    startPosition = dragPosLerp;
                }
            }

            rectTransform.position = startPosition;

            difNorm = dif.normalized;
            // The thumb sits along the offset direction at thumbDist of joystickSize from the
            // base, so it never leaves the base's radius.
            thumbTransform.position = startPosition + difNorm * thumbDist * joystickSize;

            // A zero offset normalizes to zero, so onMove then reports no movement.
            onMove.Invoke(new Vector2(difNorm.x * speed, difNorm.y * speed));
        }

        public virtual void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(rectTransform.position, settings.deadRadius * canvasScaler.referenceResolution.y * 0.43f);

            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(rectTransform.position, settings.joystickRadius * canvasScaler.referenceResolution.y * 0.43f + settings.dragRadius * screenSize.y * 0.43f);
        }
    }
}
