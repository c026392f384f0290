// Stand-in for UnityEngine.Mesh and PrimitiveType (the Unity engine is not available here): the
// vertex data and bounds are kept; nothing is drawn. Assigning triangles recalculates the bounds,
// as in the engine.
using System;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public sealed class Mesh : Object
    {
        [SerializeField] internal Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] Vector3[] m_Normals = new Vector3[0];
        [SerializeField] Vector2[] m_Uv = new Vector2[0];
        [SerializeField] internal int[] m_Triangles = new int[0];
        [SerializeField] Bounds m_Bounds;

        public Mesh() { }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_Uv.Clone(); }
            set { m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set
            {
                m_Triangles = value == null ? new int[0] : (int[])value.Clone();
                RecalculateBounds();
            }
        }

        public Bounds bounds
        {
            get { return m_Bounds; }
            set { m_Bounds = value; }
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Uv = new Vector2[0];
            m_Triangles = new int[0];
            m_Bounds = default;
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = default;
                return;
            }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            m_Bounds = b;
        }

        /// <summary>Each vertex gets the normalised sum of the normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            var sums = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]).normalized;
                sums[a] += n;
                sums[b] += n;
                sums[c] += n;
            }
            for (int i = 0; i < sums.Length; i++) sums[i] = sums[i].normalized;
            m_Normals = sums;
        }

        internal Mesh Copy()
        {
            var copy = new Mesh { name = name + " Instance" };
            copy.m_Vertices = (Vector3[])m_Vertices.Clone();
            copy.m_Normals = (Vector3[])m_Normals.Clone();
            copy.m_Uv = (Vector2[])m_Uv.Clone();
            copy.m_Triangles = (int[])m_Triangles.Clone();
            copy.m_Bounds = m_Bounds;
            return copy;
        }

        /// <summary>The engine's built-in meshes: a unit cube, a 10 x 10 plane and a unit quad; the round shapes by their boxes.</summary>
        internal static Mesh Primitive(PrimitiveType type)
        {
            var mesh = new Mesh { name = type.ToString() };
            switch (type)
            {
                case PrimitiveType.Plane:
                    // Unity's plane is a grid of 200 triangles, but this one has only the two of a
                    // single quad, with the same 10 x 10 extent.
                    mesh.SetQuad(new Vector3(-5f, 0f, -5f), new Vector3(0f, 0f, 10f), new Vector3(10f, 0f, 0f), Vector3.up);
                    break;
                case PrimitiveType.Quad:
                    mesh.SetQuad(new Vector3(-0.5f, -0.5f, 0f), new Vector3(0f, 1f, 0f), new Vector3(1f, 0f, 0f), -Vector3.forward);
                    break;
                default:
                    // Unity's sphere, capsule and cylinder are round meshes with many vertices and
                    // smooth normals. Here they are boxes of 24 vertices with flat face normals,
                    // so only their bounds match the engine's.
                    Vector3 size = type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder ? new Vector3(1f, 2f, 1f) : Vector3.one;
                    mesh.SetBox(size);
                    break;
            }
            return mesh;
        }

        /// <summary>One face: from the corner along u then v, seen from the side the normal points to.</summary>
        void SetQuad(Vector3 corner, Vector3 u, Vector3 v, Vector3 normal)
        {
            m_Vertices = new[] { corner, corner + u, corner + u + v, corner + v };
            m_Normals = new[] { normal, normal, normal, normal };
            m_Uv = new[] { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f) };
            triangles = new[] { 0, 1, 2, 0, 2, 3 };
        }

        /// <summary>A box centred on the origin, four vertices a face, faces seen from outside.</summary>
        void SetBox(Vector3 size)
        {
            Vector3 h = size * 0.5f;
            Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward, -Vector3.right, -Vector3.up, -Vector3.forward };
            var vertices = new Vector3[24];
            var normals = new Vector3[24];
            var uv = new Vector2[24];
            var tris = new int[36];
            for (int f = 0; f < 6; f++)
            {
                Vector3 n = axes[f];
                Vector3 u = axes[(f + 1) % 3 + (f < 3 ? 0 : 3)];
                Vector3 v = Vector3.Cross(n, u);
                Vector3 center = Vector3.Scale(n, h);
                Vector3 du = Vector3.Scale(u, h), dv = Vector3.Scale(v, h);
                Vector3[] corners = { center - du - dv, center - du + dv, center + du + dv, center + du - dv };
                for (int k = 0; k < 4; k++)
                {
                    vertices[f * 4 + k] = corners[k];
                    normals[f * 4 + k] = n;
                    uv[f * 4 + k] = new Vector2(k == 2 || k == 3 ? 1f : 0f, k == 1 || k == 2 ? 1f : 0f);
                }
                int[] order = { 0, 2, 1, 0, 3, 2 };
                for (int k = 0; k < 6; k++) tris[f * 6 + k] = f * 4 + order[k];
            }
            m_Vertices = vertices;
            m_Normals = normals;
            m_Uv = uv;
            triangles = tris;
        }
    }
}
