/*
 * Inspector asset of joystick tuning values read by AAJoystickInterface, with radii given as
 * fractions of the canvas reference height. Both serialization callbacks clamp the same fields, so
 * out-of-range values from the inspector or a loaded asset are pulled back before use.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "Joystick Settings", menuName = "AA/Joystick Settings")]
    public class AAJoystickSettings : ScriptableObject, ISerializationCallbackReceiver
    {
        [SerializeField]
        public JOYSTICK_MODE joystickMode = JOYSTICK_MODE.DRAG;
        [Range(0.001f, 1)]
        [SerializeField]
        public float joystickRadius = 0.055f;
        [Range(0.001f, 1)]
        [SerializeField]
        public float thumbRadius = 0.5825f;
        [Range(0, 1)]
        [SerializeField]
        public float dragRadius = 0.135f;
        [Range(0, 1)]
        [SerializeField]
        public float deadRadius = 0.02f;
        /// <summary>
        /// Per-swipe Lerp factor for the finger position; 1 means no smoothing.
        /// </summary>
        [Range(0.1f, 1)]
        [SerializeField]
        public float joysticklerp = 1f;
        [Range(0.1f, 1)]
        [SerializeField]
        public float dragLerp = 1f;
        [Range(0, 1)]
        [SerializeField]
        public float swipeLerp = 1f;
        /// <summary>
        /// swipeCoef and swipeMaxSpeed have no Range and are left unclamped by the callbacks.
        /// </summary>
        [SerializeField]
        public float swipeCoef = 1f;
        [SerializeField]
        public float swipeMaxSpeed = 10f;

        /// <summary>
        /// Alpha that ShowJoystick applies in the editor.
        /// </summary>
        public float canvasGroupAlpha = 0f;

        /// <summary>
        /// Keeps joystickRadius and dragRadius within 0.001..1 and deadRadius just under
        /// joystickRadius: a joystickRadius of 0.05 with deadRadius 0.08 gives deadRadius 0.049.
        /// </summary>
        public void OnBeforeSerialize()
        {
            if (joystickRadius <= 0f)
            {
                joystickRadius = 0.001f;
            }
            else if (joystickRadius > 1f)
            {
                joystickRadius = 1f;
            }

            if (dragRadius <= 0f)
            {
                dragRadius = 0.001f;
            }
            else if (dragRadius > 1f)
            {
                dragRadius = 1f;
            }

            if (joystickRadius <= 0f)
            {
                joystickRadius = 0;
                return;
            }

            if (deadRadius > joystickRadius)
            {
                deadRadius = joystickRadius - 0.001f;
            }
        }

        public void OnAfterDeserialize()
        {
            if (joystickRadius <= 0f)
            {
                joystickRadius = 0.001f;
            }
            else if (joystickRadius > 1f)
            {
                joystickRadius = 1f;
            }

            if (dragRadius <= 0f)
            {
                dragRadius = 0.001f;
            }
            else if (dragRadius > 1f)
            {
                dragRadius = 1f;
            }

            if (joystickRadius <= 0f)
            {
                joystickRadius = 0;
                return;
            }

            if (deadRadius > joystickRadius)
            {
                deadRadius = joystickRadius - 0.001f;
            }
        }
    }
}
