// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter, SpriteRenderer, LineRenderer and
// UnityEngine.Rendering.ShadowCastingMode (the Unity engine is not available here): nothing is
// drawn, state only. bounds are the world axis-aligned bounds of the MeshFilter's mesh bounds
// (a unit box without a mesh) through the transform; material gives the renderer its own copy of
// the shared material on first use, as in the engine.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        /// <summary>The materials this renderer copied for itself.</summary>
        [NonSerialized] readonly List<Material> m_Owned = new List<Material>();
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Bounds bounds
        {
            get
            {
                var filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                if (mesh == null) return Collider.BoxBounds(transform, Vector3.zero, Vector3.one);
                Bounds local = mesh.bounds;
                return Collider.BoxBounds(transform, local.center, local.size);
            }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        /// <summary>The renderer's own copy of the first material, made on first use.</summary>
        public Material material
        {
            get { return Own(0); }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                var result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++) result[i] = Own(i);
                return result;
            }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        Material Own(int index)
        {
            if (index >= m_Materials.Length || m_Materials[index] == null) return null;
            if (!m_Owned.Contains(m_Materials[index]))
            {
                var copy = new Material(m_Materials[index]);
                copy.name = m_Materials[index].name + " (Instance)";
                m_Materials[index] = copy;
                m_Owned.Add(copy);
            }
            return m_Materials[index];
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public bool loop;

        /// <summary>Growing keeps the positions there are and adds zeros.</summary>
        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }

        /// <summary>Sets the first positions, as many as both the array and positionCount have.</summary>
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        /// <summary>Copies the positions into the array; returns how many were copied.</summary>
        public int GetPositions(Vector3[] positions)
        {
            int count = Math.Min(positions.Length, m_Positions.Length);
            Array.Copy(m_Positions, positions, count);
            return count;
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        /// <summary>The mesh is this filter's own copy (made by mesh, or given to it).</summary>
        [NonSerialized] bool m_Owned;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set
            {
                m_Mesh = value;
                m_Owned = false;
            }
        }

        /// <summary>The filter's own copy of the shared mesh, made on first use (a new empty mesh without one).</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh();
                else if (!m_Owned)
                {
                    m_Mesh = m_Mesh.Copy();
                }
                m_Owned = true;
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_Owned = true;
            }
        }
    }
}
