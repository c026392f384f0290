/*
 * Shows a level portion as a spinning 3D preview inside the UI. UIFeatureElement clones a portion
 * prefab and strips its physics. It moves the clone and every child onto the UI_FEATURE_3D_REVIEW
 * layer, scales it up and centres its visible bounds under a new rotation container beneath
 * objectToShowParent. A DOTween loop then spins that container forever. UILevelFeaturePreviewPanel
 * holds two such elements, one for the next unlocked portion and one for a later portion. Its open
 * methods show the canvas and fill one element, and its Hide clears both elements' spawned clones
 * before the base panel hides.
 */
using TalroDor.DrawClimber;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TalroDor.Internal.UI.Preview3D
{
    /// <summary>
    /// Each Show call adds another rotation container under objectToShowParent without removing
    /// earlier ones. CleanChildOfObjectToShowParent is what removes them, and the panel calls it
    /// from Hide.
    /// </summary>
    public class UIFeatureElement : MonoBehaviour
    {
        [SerializeField] GlobalPlayerPrefsListString nextFeaturesUsed;
        [SerializeField] private Camera cam;
        [SerializeField] private RawImage rawImage;
        [SerializeField] private Transform objectToShowParent;

        [SerializeField] private TMP_Text title;
    

        public void CleanChildOfObjectToShowParent()
        {
            // Children are copied to a list first so that nothing is destroyed while the Transform
            // child enumeration is still running.
            var children = new List<Transform>();
            foreach (Transform child in objectToShowParent)
            {
                children.Add(child);
            }

            foreach (var item in children)
            {
                item.gameObject.DestroyIfInPlayMode();
            }
        }
        
        public void Show(GameObject toSpawn,bool isNext)
        {
            gameObject.SetActive(true);
            objectToShowParent.gameObject.SetActive(true);

            // The title uses the portion's PORTION_FEATURE value in upper case, and isNext only
            // adds the UNLOCKED line. toSpawn must carry a LevelPortion, otherwise GetComponent
            // returns null and this line throws.
            if(isNext)
                this.title.SetText("NEW\n\"" + toSpawn.GetComponent<LevelPortion>().PORTION_FEATURE.value.ToUpper() + "\" PORTION\nUNLOCKED");
            else
                this.title.SetText("NEW\n\"" + toSpawn.GetComponent<LevelPortion>().PORTION_FEATURE.value.ToUpper() + "\" PORTION");

            // The clone is detached to the scene root and initialised there. It is only reparented
            // under the rotation container after its physics are stripped.
            GameObject clonedGo = Instantiate(toSpawn);
            clonedGo.transform.SetParent(null);

            var portion = clonedGo.GetComponent<LevelPortion>();
            portion.InitPortion();

            objectToShowParent.gameObject.SetActive(true);

            clonedGo.gameObject.SetActive(true);

            clonedGo.gameObject.layer = LayerMask.NameToLayer("UI_FEATURE_3D_REVIEW");

            // Unity layers are set per GameObject, so every descendant, inactive ones included,
            // gets the layer as well as the root.
            var trans = clonedGo.GetComponentsInChildren<Transform>(true);
            foreach (var tran in trans)
            {
                tran.gameObject.layer = LayerMask.NameToLayer("UI_FEATURE_3D_REVIEW");
            }

            // Joints are removed before rigidbodies because a Joint requires a Rigidbody on its
            // object. With both gone, the clone no longer simulates physics.
            var joints = clonedGo.transform.GetComponentsInChildren<Joint>(true);
            foreach (var joint in joints)
            {
                Destroy(joint);
            }
            
            var rigidbodies = clonedGo.transform.GetComponentsInChildren<Rigidbody>(true);
            foreach (var rigidbody in rigidbodies)
            {
                Destroy(rigidbody);
            }

            var meshRenderers = clonedGo.GetComponentsInChildren<MeshRenderer>(true);
            foreach (var meshRenderer in meshRenderers)
            {
                // Reading material gives this renderer its own material instance, so colour
                // changes made here leave the shared asset alone.
                meshRenderer.material.color = meshRenderer.sharedMaterial.color;
            }

            var colliders = clonedGo.GetComponentsInChildren<Collider>(true);
            foreach (var col in colliders)
            {
                // Colliders are disabled rather than destroyed, so they stay on the clone but take
                // no part in collisions or raycasts.
                col.enabled = false;
            }


            //Add container rotation
            var objectRotationContainer = new GameObject("rotationContainer");
            // The container sits at the parent's origin with unit scale and no rotation, so its
            // pivot is the point the clone spins around.
            objectRotationContainer.transform.SetParent(objectToShowParent);
            objectRotationContainer.transform.localScale = Vector3.one;
            objectRotationContainer.transform.localPosition = Vector3.zero;
            objectRotationContainer.transform.localEulerAngles = Vector3.zero;


            // SetParent with false keeps the clone's local values, which are then overwritten. The
            // scale is multiplied rather than set, so a prefab whose root scale is 0.5 ends at
            // 300.
            clonedGo.transform.SetParent(objectRotationContainer.transform, false);
            clonedGo.transform.localPosition = Vector3.zero;
            clonedGo.transform.localEulerAngles = Vector3.zero;
            clonedGo.transform.localScale *= 600f;

            Bounds bounds = GetBounds(clonedGo);

            //Need to put the center to = Vector3.Zero
            Vector3 curPos = clonedGo.transform.position;
            // The clone moves by minus the offset from its pivot to its bounds centre. Example:
            // container at (10,0,0) with bounds centre (10,2,0) puts the clone at (10,-2,0), so
            // the visual centre lands on the container pivot.
            clonedGo.transform.position = curPos - (bounds.center - curPos);

            // Each 0.1 s loop adds 5 degrees around Y, and Incremental with -1 loops repeats
            // forever, giving a steady 50 degrees per second.
            objectRotationContainer.transform.DOLocalRotate(Vector3.up * 5f, 0.1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        }


        /// <summary>
        /// Returns a world-space box around every enabled Renderer under obj. It starts from the
        /// first enabled one so the default box at the origin is not included. With no renderers,
        /// or none enabled, it returns the default Bounds with zero centre and size. Inactive
        /// children are not searched.
        /// </summary>
        public static Bounds GetBounds(GameObject obj)
        {
            Bounds bounds = new Bounds();
            Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();

            print("Renderer "+renderers.Length);
            
            if (renderers.Length > 0)
            {
                //Find first enabled renderer to start encapsulate from it
                foreach (Renderer renderer in renderers)
                {
                    if (renderer.enabled)
                    {
                        bounds = renderer.bounds;
                        break;
                    }
                }

                //Encapsulate for all renderers
                foreach (Renderer renderer in renderers)
                {
                    if (renderer.enabled)
                    {
                        bounds.Encapsulate(renderer.bounds);
                    }
                }
            }

            return bounds;
        }
    }
    
    /// <summary>
    /// Either preview slot may be left unassigned; each open method skips its slot when it is null.
    /// </summary>
    public class UILevelFeaturePreviewPanel : UIPanelContainer
    {
        [SerializeField] private UIFeatureElement nextFeature;
        [SerializeField] private UIFeatureElement laterFeature;
        
        private void Awake()
        {
            // The panel starts closed: previews are cleared and the canvas object is turned off.
            Hide();

            this.canvasGroup.gameObject.SetActive(false);
        }

        public void DOOPENLevelFeaturePreviewPanel(GameObject toSpawn)
        {
            this.canvasGroup.gameObject.SetActive(true);
            Show(1f, false, false);

            if(nextFeature)
                nextFeature.Show(toSpawn,true);
        }

        public void DOOPENLevelFeaturePreviewPanelLATER(GameObject toSpawn)
        {
            this.canvasGroup.gameObject.SetActive(true);
            Show(1f, false, false);

            if (laterFeature)
                laterFeature.Show(toSpawn, false);
        }

        public void DOCLOSELevelFeaturePreviewPanel()
        {
            Hide();
            this.canvasGroup.gameObject.SetActive(false);
        }

        public override void Hide()
        {
            // Outside play mode Hide does nothing, base.Hide included, so editor calls neither
            // destroy previews nor change the panel.
            if (Application.isPlaying)
            {
                if (nextFeature)
                    nextFeature.CleanChildOfObjectToShowParent();

                if (laterFeature)
                    laterFeature.CleanChildOfObjectToShowParent();

                base.Hide();
            }
        }
    }
}
