/*
 * Shows confetti from four emitter groups placed relative to the UI camera's view. Awake gathers
 * the particle renderers, positions the emitters and hides everything. Show repositions the
 * emitters, gives the renderers shuffled materials and activates the emitters, including the side
 * pair only when spawnLeftRight is set. Hide deactivates the object and every emitter.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal {
    public class UIConfettis : MonoBehaviour {
        public List<Material> materials;
        public Camera uiCam;
        public bool spawnLeftRight;
        public List<ParticleSystemRenderer> allParticles;
        public ParticleSystem leftParticleParent;
        public ParticleSystem rightParticleParent;
        public ParticleSystem bottomLeftParticleParent;
        public ParticleSystem bottomRightParticleParent;

        void InitListParticleRenderers () {
            // A list that already holds renderers, whether from the Inspector or an earlier call,
            // is kept as is; otherwise it is built from the bottom groups and, with
            // spawnLeftRight, the side groups, inactive children included.
            if (allParticles != null && allParticles.Count > 0)
                return;

            allParticles = new List<ParticleSystemRenderer> ();

            foreach (var item in this.bottomLeftParticleParent.GetComponentsInChildren<ParticleSystemRenderer> (true)) {
                allParticles.Add (item);
            }
            foreach (var item in this.bottomRightParticleParent.GetComponentsInChildren<ParticleSystemRenderer> (true)) {
                allParticles.Add (item);
            }
            if (spawnLeftRight) {
                foreach (var item in this.leftParticleParent.GetComponentsInChildren<ParticleSystemRenderer> (true)) {
                    allParticles.Add (item);
                }
                foreach (var item in this.rightParticleParent.GetComponentsInChildren<ParticleSystemRenderer> (true)) {
                    allParticles.Add (item);
                }
            }
        }

        void Awake () {
            InitListParticleRenderers ();
            UpdateParticlePositions ();
            Hide ();
        }

        [ContextMenu ("UpdateParticlePositions")]
        void UpdateParticlePositions () {
            var pos = leftParticleParent.transform.position;
            // The left emitter sits at the view's left edge, 75% of the way up; the right one
            // mirrors it across world x = 0.
            pos.x = uiCam.ScreenToWorldPoint (Vector3.zero).x;
            pos.y = (uiCam.ScreenToWorldPoint (.75f * uiCam.pixelHeight * Vector3.up)).y;
            leftParticleParent.transform.position = pos;

            var pos2 = this.rightParticleParent.transform.position;
            pos2.x = -pos.x;
            pos2.y = pos.y;
            this.rightParticleParent.transform.position = pos2;

            var pos3 = bottomLeftParticleParent.transform.position;
            // The bottom emitters sit at 75% of the view width and 5% below the bottom edge, the
            // second mirrored across world x = 0.
            pos3.x = (uiCam.ScreenToWorldPoint (.75f * uiCam.pixelWidth * Vector3.right)).x;
            pos3.y = uiCam.ScreenToWorldPoint (-.05f * uiCam.pixelHeight * Vector3.up).y;
            bottomLeftParticleParent.transform.position = pos3;

            Vector3 pos4 = bottomRightParticleParent.transform.position;
            pos4.x = -pos3.x;
            pos4.y = pos3.y;
            bottomRightParticleParent.transform.position = pos4;
        }
        public void Show () {
            UpdateParticlePositions ();
            InitListParticleRenderers ();

            AARandom.Shuffle (materials);
            AARandom.Shuffle (allParticles);

            var ind = 0;
            foreach (var item in allParticles) {
                // Scales gravity so the particles fall at 7.3575 units per second squared whatever
                // the project gravity is; with a gravity.y of -9.81 the modifier is 0.75.
                item.GetComponent<ParticleSystem> ().gravityModifier = -7.3575f / Physics.gravity.y;
                // Materials cycle over the shuffled renderers, so with 3 materials and 5 renderers
                // they get materials 0, 1, 2, 0, 1; materials must not be empty.
                item.material = materials[ind % materials.Count];
                item.trailMaterial = materials[ind % materials.Count];
                ind++;
            }

            gameObject.SetActive (true);
            // Every emitter is switched off first, so each Show reactivates them from an inactive
            // state.
            leftParticleParent.gameObject.SetActive (false);
            rightParticleParent.gameObject.SetActive (false);
            bottomLeftParticleParent.gameObject.SetActive (false);
            bottomRightParticleParent.gameObject.SetActive (false);

            if (spawnLeftRight) {
                DOVirtual.DelayedCall (.5f, () => {
                    leftParticleParent.gameObject.SetActive (true);
                    rightParticleParent.gameObject.SetActive (true);
                });
            }
            this.bottomLeftParticleParent.gameObject.SetActive (true);
            this.bottomRightParticleParent.gameObject.SetActive (true);
        }

        public void Hide () {

            gameObject.SetActive (false);
            leftParticleParent.gameObject.SetActive (false);
            rightParticleParent.gameObject.SetActive (false);
            bottomLeftParticleParent.gameObject.SetActive (false);
            bottomRightParticleParent.gameObject.SetActive (false);
        }
    }
}
