// Stand-in for UnityEngine.Physics, RaycastHit, Collision and ContactPoint (the Unity engine is
// not available here): nothing is simulated; Raycast and SphereCast answer against the enabled
// colliders of active objects (triggers included, as by default in the engine), honouring the
// layer mask and the maximum distance. Contacts are delivered by the start program
// (Physics.BeginContact / EndContact) with the messages the engine would send; a moving body that
// begins a contact with a static, solid collider comes to rest, as a landing would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public struct ContactPoint
    {
        internal Collider m_ThisCollider;
        internal Vector3 m_Point, m_Normal;

        public Collider thisCollider { get { return m_ThisCollider; } }
        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
    }

    /// <summary>What one side of a contact is told about the other.</summary>
    public class Collision
    {
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts;

        public Collider collider { get { return m_Collider; } }

        /// <summary>The other body's object: its Rigidbody's if it has one, else its collider's.</summary>
        public GameObject gameObject
        {
            get
            {
                Rigidbody body = m_Collider.attachedRigidbody;
                return body != null ? body.gameObject : m_Collider.gameObject;
            }
        }

        public ContactPoint[] contacts { get { return m_Contacts; } }
    }

    public static class Physics
    {
        /// <summary>Every layer but "Ignore Raycast".</summary>
        const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool autoSimulation = true;
        public static bool autoSyncTransforms;
        public static bool reuseCollisionCallbacks;

        static Physics()
        {
            EngineLoop.onReset += () =>
            {
                gravity = new Vector3(0f, -9.81f, 0f);
                autoSimulation = true;
                autoSyncTransforms = reuseCollisionCallbacks = false;
            };
        }

        /// <summary>Nothing is simulated.</summary>
        public static void Simulate(float step) { }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(ray, 0f, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray, 0f, out hitInfo, maxDistance, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(new Ray(origin, direction), radius, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest hit of the ray (or of the sphere swept along it) within maxDistance on the layers of the mask.</summary>
        static bool Cast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            if (ray.direction == Vector3.zero) return false;
            bool found = false;
            foreach (Collider c in Object.FindAll(typeof(Collider), false))
            {
                if (c.gameObject == null || !c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!c.Cast(ray, radius, out float distance, out Vector3 point, out Vector3 normal)) continue;
                if (distance > maxDistance || (found && distance >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { m_Collider = c, point = point, normal = normal, distance = distance };
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Not a Unity API: the start delivers the beginning of a contact between two colliders as the
        /// engine would: OnTriggerEnter(Collider other) on both sides when either is a trigger, else
        /// OnCollisionEnter(Collision) on both sides, each told about the other. Each side's message
        /// goes to every MonoBehaviour (disabled ones too) of the collider's object and of its attached
        /// Rigidbody's object. The contact point is the given one, or the middle of the two bounds'
        /// overlap. Nothing is sent, and false returned, when a collider is disabled or inactive.
        /// </summary>
        public static bool BeginContact(Collider a, Collider b, Vector3? point = null)
        {
            return Deliver(a, b, point, "OnTriggerEnter", "OnCollisionEnter");
        }

        /// <summary>Not a Unity API: as BeginContact, the end of the contact: OnTriggerExit or OnCollisionExit.</summary>
        public static bool EndContact(Collider a, Collider b, Vector3? point = null)
        {
            return Deliver(a, b, point, "OnTriggerExit", "OnCollisionExit");
        }

        static bool Deliver(Collider a, Collider b, Vector3? at, string trigger, string collision)
        {
            if (a == null || b == null || !a.IsLive() || !b.IsLive()) return false;
            Bounds ba = a.bounds, bb = b.bounds;
            Vector3 point = at ?? Middle(ba, bb);
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, trigger, b);
                Send(b, trigger, a);
            }
            else
            {
                if (collision == "OnCollisionEnter")
                {
                    Land(a, b);
                    Land(b, a);
                }
                Send(a, collision, Describe(a, b, point, ba.center - bb.center));
                Send(b, collision, Describe(b, a, point, bb.center - ba.center));
            }
            return true;
        }

        /// <summary>
        /// Not simulated, a moving body is brought to rest where it meets a static, solid collider,
        /// as a landing would.
        /// </summary>
        static void Land(Collider self, Collider other)
        {
            Rigidbody body = self.attachedRigidbody;
            if (body == null || body.isKinematic || other.attachedRigidbody != null) return;
            body.velocity = Vector3.zero;
            body.angularVelocity = Vector3.zero;
        }

        static Collision Describe(Collider self, Collider other, Vector3 point, Vector3 towardsSelf)
        {
            var contact = new ContactPoint { m_ThisCollider = self, m_Point = point, m_Normal = towardsSelf.normalized };
            return new Collision { m_Collider = other, m_Contacts = new[] { contact } };
        }

        /// <summary>On each axis, the middle of the overlap of the two boxes (or of the gap between them).</summary>
        static Vector3 Middle(Bounds a, Bounds b)
        {
            Vector3 lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
            Vector3 hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
            return (lo + hi) * 0.5f;
        }

        /// <summary>The message to the collider's object and to its Rigidbody's object, for each MonoBehaviour, by parameter count.</summary>
        static void Send(Collider self, string message, object argument)
        {
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
            {
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.isDestroyed || !go.activeInHierarchy) continue;
                    if (EngineLoop.FindMethod(mb.GetType(), message, 1) != null) EngineLoop.SendMessage(mb, message, argument);
                    else EngineLoop.SendMessage(mb, message);
                }
            }
        }
    }
}
