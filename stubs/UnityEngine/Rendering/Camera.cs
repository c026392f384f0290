// Stand-in for UnityEngine.Camera (the Unity engine is not available here): nothing is drawn; the
// perspective projection (vertical field of view, the Screen's size) maps screen and world points
// from the camera transform's world position and rotation (its scale is ignored, as in the engine).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        /// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindAll(typeof(Camera), false))
                    if (c.gameObject != null && c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        float HalfHeight() { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        /// <summary>x, y in pixels; z the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight() * position.z;
            var local = new Vector3((2f * position.x / pixelWidth - 1f) * h * aspect, (2f * position.y / pixelHeight - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>x, y in pixels; z the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight() * local.z;
            return new Vector3((local.x / (h * aspect) + 1f) * 0.5f * pixelWidth, (local.y / h + 1f) * 0.5f * pixelHeight, local.z);
        }

        /// <summary>From the near plane through the screen point (z is ignored).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, origin - transform.position);
        }
    }
}
