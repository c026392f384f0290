using System.Collections.Generic;
using UnityEngine;

namespace Raltato
{
    /// <summary>
    /// Lays out `length` planks along this object's right axis, centred on its position and cycling
    /// through prefabs. Each plank gets its own SpringObject holder.
    /// </summary>
    public class Chain : MonoBehaviour
    {
        [Tooltip("Mass for each bridge plank, changes bridge flexibility")]
        public float objectsMass = 0.2f;
        public float objectsSpring = 100f;
        public float objectsDamper = 8f;
        [Header("Settings")]
        public int length = 0;
        public List<GameObject> prefabs;
        public Transform objectsParent;
        public float spaceX;

        private List<MeshRenderer> _meshRenderers = new List<MeshRenderer>();

        void Awake()
        {
            Build();
        }

        /// <summary>
        /// Returns the summed plank width, or -1 when a prefab is null or has no MeshRenderer. The
        /// cached renderers, one per plank, are reused while their count matches the plank count.
        /// </summary>
        private float ChainLengthRecalculateMeshes()
        {
            if (_meshRenderers.Count == this.length)
            {
                return ChainLength();
            }

            _meshRenderers.Clear();

            // this.length is the number of planks.
            var prefabCount = prefabs.Count;
            var chainLength = 0f;

            for (int i = 0; i < this.length; i++)
            {
                // Prefabs repeat in order: with 2 prefabs and 5 planks, the planks use prefabs 0,
                // 1, 0, 1, 0.
                var o = prefabs[i % prefabCount];
                if (o == null)
                {
                    return -1f;
                }

                if (this.length == 0)
                {
                    chainLength += 0f;
                    continue;
                }

                var meshRenderer = o.transform.GetComponentInChildren<MeshRenderer>();

                if (!meshRenderer)
                {
                    Debug.LogError("Chain : Missing Renderer");
                    return -1;
                }

                _meshRenderers.Add(meshRenderer);
                chainLength += meshRenderer.bounds.size.x;
            }

            return chainLength;
        }

        private float ChainLength()
        {
            var chainLength = 0f;
            foreach (var meshRenderer in _meshRenderers)
            {
                chainLength += meshRenderer.bounds.size.x;
            }

            return chainLength;
        }

        /// <summary>
        /// Clear destroys every child of objectsParent, not only planks from an earlier build.
        /// </summary>
        public void Build()
        {
            Clear();

            var prefabCount = prefabs.Count;

            if (prefabCount == 0)
            {
                return;
            }

            // Negated so the first plank starts half the total width to the left. Three planks 1
            // wide with spaceX 0 give a total of 3, a start of -1.5, and centres at -1, 0 and 1.
            // Each plank's spaceX before it and one after the last count too, so the planks stay centred.
            var chainLength = -ChainLengthRecalculateMeshes();
            if (chainLength > 0f)
            {
                // -1 negated: a prefab is null or has no renderer, so no plank can be placed.
                return;
            }

            var startX = (chainLength - spaceX * (this.length + 1)) / 2f;

            for (int i = 0; i < this.length; i++)
            {
                var springObject = new GameObject("SpringObject");
                var rigidBody = new GameObject("ConnectedRigidBody");

                var o = prefabs[i % prefabCount];
                if (o == null)
                {
                    // Both holders already exist, so they are destroyed before returning. Planks
                    // built so far stay.
                    Destroy(springObject);
                    Destroy(rigidBody);
                    Debug.LogError("Chain : Null gameObject in list");
                    return;
                }

                var meshRenderer = _meshRenderers[i % prefabCount];
                // Moves to this plank's centre. The other half is added after placing, so the next
                // plank starts at this one's edge.
                startX += meshRenderer.bounds.size.x / 2f + spaceX;

                springObject.transform.SetParent(objectsParent);
                SUtil.SetScale(springObject.transform, 1f);
                var go = Instantiate(o, springObject.transform);
                rigidBody.transform.SetParent(springObject.transform);
                springObject.transform.localPosition = startX * transform.right;
                go.transform.localPosition = Vector3.zero;
                rigidBody.transform.localPosition = Vector3.zero;
                var chainObject = go.GetComponent<ChainObject>();
                if (!chainObject)
                {
                    chainObject = go.AddComponent<ChainObject>();
                }

                // Kinematic, so this body holds the plank's rest position and does not move under
                // physics.
                var rb = rigidBody.AddComponent<Rigidbody>();
                rb.isKinematic = true;
                chainObject.BuildObject(rb, objectsMass, objectsSpring, objectsDamper);
                startX += meshRenderer.bounds.size.x / 2f;
            }
        }

        public void Clear()
        {
            var i = 0;
            // child count does not update when Destroying, we need actual children.
            var childObjects = new GameObject[objectsParent.childCount];
            foreach (Transform child in objectsParent)
            {
                childObjects[i] = child.gameObject;
                i++;
            }

            for (int j = 0; j < childObjects.Length; j++)
            {
                var o = childObjects[j];
                Destroy(o.gameObject);
            }
        }

        private void OnDrawGizmos()
        {
            var chainLength = ChainLengthRecalculateMeshes();

            var halfLength = chainLength / 2f;
            var trPos = transform.position;
            var trRight = transform.right;
            Gizmos.DrawLine(trPos - trRight * halfLength, trPos + trRight * halfLength);
        }
    }
}
