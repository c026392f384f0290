/*
 * Builds, from the inspector context menu, a flat strip of kinematic cubes coloured in a
 * checkerboard and keeps their rigidbodies in list. DOExplosion then releases every cube in that
 * list at once, pushing it away from the player, to the right and in random directions, and adding
 * random spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.HeliumRise
{
    public class EndScript : MonoBehaviour
    {
        /// <summary>
        /// Base force and torque sizes for the explosion; the random pushes scale from these.
        /// </summary>
        private float force = 1000f;
        private float rot = 1000f;
        public Material cubeWhite;
        public Material cubeBlack;
        public List<Rigidbody> list;

        /// <summary>
        /// Runs from the component's context menu. Each run starts a new list, and cubes made by
        /// earlier runs stay as children.
        /// </summary>
        [ContextMenu("DO IT")]
        private void DOIT()
        {
            list = new List<Rigidbody>();
            // z runs from -1 to 1, x from -50 to 50 and y only takes 0, giving 3 × 101 = 303
            // cubes.
            for (int z = -1; z <= 1; z++)
            {
                for (int x = -50; x <= 50; x++)
                {
                    for (int y = 0; y <= 0; y++)
                    {
                        var o = GameObject.CreatePrimitive(PrimitiveType.Cube);
                        o.transform.SetParent(transform, true);
                        o.transform.localPosition = new Vector3(x, y, z);
                        // Checker parity: x=2, z=0 gives 0 and white; x=1, z=0 gives 1 and black;
                        // x=-1, z=0 gives -1 in C#, which is not 0, so also black.
                        if ((-z + x + y) % 2 == 0)
                        {
                            o.GetComponent<Renderer>().sharedMaterial = cubeWhite;
                        }
                        else
                        {
                            o.GetComponent<Renderer>().sharedMaterial = cubeBlack;
                        }

                        if (o.GetComponent<BoxCollider>() == null) o.AddComponent<BoxCollider>();
                        var m = o.GetComponent<Rigidbody>();
                        if (m == null) m = o.AddComponent<Rigidbody>();
                        // Kinematic so the cubes hold still until DOExplosion turns physics on.
                        m.isKinematic = true;
                        list.Add(m);
                        o.layer = LayerMask.NameToLayer("END");
                    }
                }
            }
        }

        public void DOExplosion(Vector3 positionPlayer)
        {
            StartCoroutine(CODOExplosion(positionPlayer));
        }

        IEnumerator CODOExplosion(Vector3 positionPlayer)
        {
            foreach (var rb in list)
            {
                // The unit vector from the player toward the cube, so each cube is pushed outward
                // from the player.
                var v3 = -(positionPlayer - rb.position).normalized;
                rb.isKinematic = false;
                rb.AddForce(v3 * force);
                rb.AddForce(Vector3.right * force);
                rb.AddTorque(AARandom.RandomValue() * rot, AARandom.RandomValue() * rot, AARandom.RandomValue() * rot);

                // Upward push between 0.3 and 1 times force, which is 300 to 1000 with the default
                // value.
                rb.AddForce(Vector3.up * AARandom.RandomRange(0.3f * force, force));
                rb.AddForce(Vector3.right * AARandom.RandomRange(-force, force));
                rb.AddForce(Vector3.forward * AARandom.RandomRange(-force, force));
                rb.AddTorque(AARandom.RandomValue() * rot, AARandom.RandomValue() * rot, AARandom.RandomValue() * rot);
            }

            // All forces are applied in the same frame before this single yield, so the coroutine
            // finishes after one frame.
            yield return null;
        }
    }
}
