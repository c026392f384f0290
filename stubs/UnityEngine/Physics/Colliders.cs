// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, MeshCollider and PhysicMaterial
// (the Unity engine is not available here): not simulated; each collider keeps its state, gives
// its world bounds from its transform and shape, and answers Physics.Raycast/SphereCast: a box
// as an oriented box in its transform's space (scale included), a sphere as a sphere, a mesh by
// its front-facing triangles (by its bounds when it has none).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each collider's settings and works out its world bounds and its ray or sphere-sweep
    /// hits on demand from its transform and shape. Nothing is simulated, so unlike Unity, no
    /// contacts arise from bodies moving into each other.
    /// </summary>
    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;

        /// <summary>As in the engine, a destroyed collider throws when it is read or set.</summary>
        public bool enabled
        {
            get { MissingReferenceException.ThrowIfDestroyed(this); return m_Enabled; }
            set { MissingReferenceException.ThrowIfDestroyed(this); m_Enabled = value; }
        }

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        /// <summary>World axis-aligned bounds; empty when the collider is disabled or its object inactive, as in the engine.</summary>
        public Bounds bounds
        {
            get { return IsLive() ? WorldBounds() : new Bounds(Vector3.zero, Vector3.zero); }
        }

        internal bool IsLive() { return m_Enabled && !isDestroyed && gameObject.activeInHierarchy; }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        /// <summary>Sweeps a sphere of the radius (0: a ray) along the ray; a shape the sweep starts in is not hit.</summary>
        internal virtual bool Cast(Ray ray, float radius, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = normal = Vector3.zero;
            return false;
        }

        /// <summary>The world bounds of a box given in the transform's local space.</summary>
        internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
        {
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                b.Encapsulate(t.TransformPoint(center + Vector3.Scale(corner, size)));
            }
            return b;
        }

        /// <summary>Sweeps a sphere against a box given in the transform's local space: the box grown by the radius, the contact on the real box.</summary>
        internal static bool CastBox(Transform t, Vector3 center, Vector3 size, Ray ray, float radius, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = normal = Vector3.zero;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 scale = t.lossyScale;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            float side = 0f;
            for (int i = 0; i < 3; i++)
            {
                float s = Math.Abs(Axis(scale, i)), oi = Axis(o, i), di = Axis(d, i);
                // The box is grown by the radius on each axis separately, so a sphere sweep meets
                // square edges and corners, unlike Unity, whose sweep rounds them; near a box's
                // edges a hit can come earlier here than in Unity.
                float half = Math.Abs(Axis(size, i)) * 0.5f + (s > 0f ? radius / s : 0f);
                float lo = Axis(center, i) - half, hi = Axis(center, i) + half;
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                float face = di > 0f ? -1f : 1f;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter)
                {
                    enter = t1;
                    axis = i;
                    side = face;
                }
                exit = Math.Min(exit, t2);
                if (enter > exit) return false;
            }
            if (axis < 0 || enter <= 0f) return false;
            distance = enter;
            Vector3 local = o + d * enter;
            var faceNormal = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
            normal = FaceNormal(t, local, faceNormal);
            if (radius <= 0f)
            {
                point = t.TransformPoint(local);
                return true;
            }
            Vector3 lo3 = center - Abs(size) * 0.5f, hi3 = center + Abs(size) * 0.5f;
            var closest = new Vector3(Mathf.Clamp(local.x, lo3.x, hi3.x), Mathf.Clamp(local.y, lo3.y, hi3.y), Mathf.Clamp(local.z, lo3.z, hi3.z));
            point = t.TransformPoint(closest);
            Vector3 away = ray.GetPoint(enter) - point;
            if (away.sqrMagnitude > 1e-12f) normal = away.normalized;
            return true;
        }

        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        /// <summary>The world normal of the local face through p: perpendicular to the face's transformed tangents, on the side of the local normal.</summary>
        static Vector3 FaceNormal(Transform t, Vector3 p, Vector3 localNormal)
        {
            Vector3 u = localNormal.x != 0f ? Vector3.up : Vector3.right;
            Vector3 v = Vector3.Cross(localNormal, u);
            Vector3 origin = t.TransformPoint(p);
            Vector3 n = Vector3.Cross(t.TransformPoint(p + u) - origin, t.TransformPoint(p + v) - origin).normalized;
            if (Vector3.Dot(n, t.TransformPoint(p + localNormal) - origin) < 0f) n = -n;
            return n;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds() { return BoxBounds(transform, center, size); }

        internal override bool Cast(Ray ray, float radius, out float distance, out Vector3 point, out Vector3 normal)
        {
            return CastBox(transform, center, size, ray, radius, out distance, out point, out normal);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        Vector3 WorldCenter() { return transform.TransformPoint(center); }

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal override Bounds WorldBounds() { return new Bounds(WorldCenter(), Vector3.one * (2f * WorldRadius())); }

        internal override bool Cast(Ray ray, float castRadius, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = normal = Vector3.zero;
            Vector3 c = WorldCenter();
            float r = WorldRadius();
            float reach = r + castRadius;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float q = oc.sqrMagnitude - reach * reach;
            if (q <= 0f) return false;
            float disc = b * b - q;
            if (disc < 0f) return false;
            float enter = -b - (float)Math.Sqrt(disc);
            if (enter <= 0f) return false;
            distance = enter;
            normal = (ray.GetPoint(enter) - c).normalized;
            point = c + normal * r;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Nothing here reads convex, so a convex MeshCollider is still cast against its own
        /// triangles, unlike Unity, which casts against the convex hull.
        /// </summary>
        public bool convex;

        internal override Bounds WorldBounds()
        {
            if (sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
            Bounds local = sharedMesh.bounds;
            return BoxBounds(transform, local.center, local.size);
        }

        internal override bool Cast(Ray ray, float radius, out float distance, out Vector3 point, out Vector3 normal)
        {
            distance = 0f;
            point = normal = Vector3.zero;
            if (sharedMesh == null) return false;
            Vector3[] vertices = sharedMesh.m_Vertices;
            int[] triangles = sharedMesh.m_Triangles;
            if (triangles.Length < 3)
            {
                Bounds local = sharedMesh.bounds;
                return CastBox(transform, local.center, local.size, ray, radius, out distance, out point, out normal);
            }
            var world = new Vector3[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
                world[i] = transform.TransformPoint(vertices[i]);
            bool found = false;
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = world[triangles[i]], b = world[triangles[i + 1]], c = world[triangles[i + 2]];
                Vector3 n = Vector3.Cross(b - a, c - a).normalized;
                if (n == Vector3.zero || Vector3.Dot(n, ray.direction) >= 0f) continue;
                // A sphere sweep is taken as a ray against the triangle shifted along its normal
                // by the radius, so the mesh's edges and corners are not rounded as in Unity's
                // sweep, and a sweep that only grazes an edge can miss.
                Vector3 shift = n * radius;
                if (TriangleHit(ray, a + shift, b + shift, c + shift, out float t) && t > 0f && (!found || t < distance))
                {
                    found = true;
                    distance = t;
                    normal = n;
                    point = ray.GetPoint(t) - shift;
                }
            }
            return found;
        }

        /// <summary>The ray's distance to the triangle, if it crosses it.</summary>
        static bool TriangleHit(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float t)
        {
            t = 0f;
            Vector3 e1 = b - a, e2 = c - a;
            Vector3 p = Vector3.Cross(ray.direction, e2);
            float det = Vector3.Dot(e1, p);
            if (Math.Abs(det) < 1e-12f) return false;
            float inv = 1f / det;
            Vector3 s = ray.origin - a;
            float u = Vector3.Dot(s, p) * inv;
            if (u < 0f || u > 1f) return false;
            Vector3 q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(ray.direction, q) * inv;
            if (v < 0f || u + v > 1f) return false;
            t = Vector3.Dot(e2, q) * inv;
            return true;
        }
    }
}
