/*
 * Fills a Spline with a chain of bent copies of prefab meshes. UpdateMeshPrefab measures each
 * prefab's length along its bending axis and chooses a sequence of prefab indices that fits the
 * spline. CheckSplineLengthChange then works out an optional stretch ratio, DestroyObjects(0)
 * clears earlier output, and UpdateMeshes places one MeshBender and one collider container per
 * piece, starting at the summed length of the pieces before it. UpdateCollidersCoroutine hands the
 * bent meshes collected in sharedMeshes to the colliders one frame later. In edit mode
 * InitCoroutine waits for a measurable curve and instantiates templates, while in play mode
 * FastInit rebuilds at once and takes instances from AAPoolManager.
 */
using TalroDor.DrawClimber;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// Awake, Start and OnEnable also run in the editor, so each of them checks
    /// Application.isPlaying to choose between the edit-mode path and the play-mode path.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(Spline))]
    public class MeshAlongSplineV2 : MonoBehaviour
    {
        /// <summary>
        /// When left empty, Awake and FastInit fill this from the required Spline component.
        /// </summary>
        public Spline spline;
        /// <summary>
        /// Grid steps that only ApplyGrid uses, one for node positions and one for node directions.
        /// </summary>
        public float posPrecision = 0.5f;
        public float dirPrecision = 0.05f;
        /// <summary>
        /// Start distance of the current piece on the spline; UpdateMeshes recomputes it from zero
        /// for every piece.
        /// </summary>
        private float rate = 0;
        /// <summary>
        /// Per-piece lists: entry i of meshBender, meshCollider and sharedMeshes all belong to
        /// piece i. UpdateColliders does nothing while meshBender and meshCollider differ in count.
        /// </summary>
        private List<MeshBender> meshBender;
        private List<SplineMeshColliderContainer> meshCollider;
        private List<Mesh> sharedMeshes;
        /// <summary>
        /// One instance of prefabToAddOverMesh per piece, indexed like meshBender; it is public, so
        /// Unity serializes it.
        /// </summary>
        [HideInInspector]
        public List<GameObject> prefabsOverMesh;
        [SerializeField]
        public List<GameObject> meshPrefab;
        public PREFAB_MODE prefabMode;
        public Material material;
        private Material prefabMaterial;
        /// <summary>
        /// One entry per prefab: the material of the prefab's collider, or null when the prefab has
        /// no collider.
        /// </summary>
        private List<PhysicMaterial> prefabPhysicMaterial;
        [HideInInspector]
        public Mesh mesh;
        private float meshLength;
        //each mesh need a little opening for asset imperfection margin of safty
        public float meshShift = 0;
        private int currentMeshIndex = 0;
        /// <summary>
        /// Extra Euler rotation applied after each prefab's own local rotation, both when measuring
        /// length and when building the source mesh.
        /// </summary>
        public Vector3 rotation;
        /// <summary>
        /// The x component runs along the spline and is multiplied by stretchRatio; y and z scale
        /// the cross-section only.
        /// </summary>
        public Vector3 scale = Vector3.one;
        public string objectNamePrefix = "mesh_";
        public LayerMask layerForColliders;
        public string tagForCollider = "Untagged";
        /// <summary>
        /// Used in place of tagForCollider when meshShift is greater than zero; a zero or negative
        /// shift keeps tagForCollider.
        /// </summary>
        public string tagIfMeshShiftPositive = "Untagged";
        public GameObject prefabToAddOverMesh;
        GameObject meshContainer;
        public Vector3 movePrefabFromCenter;
        public PhysicMaterial physicMaterial;
        /// <summary>
        /// When true, CheckSplineLengthChange scales the pieces so their summed length matches the
        /// spline length instead of leaving a shorter remainder.
        /// </summary>
        public bool stretchMeshes = false;
        /// <summary>
        /// Multiplies every piece length and the x scale; it is 1 unless stretchMeshes is set.
        /// </summary>
        float stretchRatio;
        public bool convexColliders = false;
        public bool isTrigger = false;
        public bool receiveShadows = true;
        public bool castShadows = false;
        public bool copyLayerFromPrefab = false;
        public bool updateSpline;
        /// <summary>
        /// Serialized, so an already built component skips Awake's rebuild after a reload; Init
        /// sets it, and OnDisable clears it in play mode.
        /// </summary>
        [HideInInspector]
        public bool isInit = false;
        [HideInInspector]
        [SerializeField]
        bool createObjectsInParent;
        [HideInInspector]
        [SerializeField]
        GameObject parentSpline;
        /// <summary>
        /// Parent for generated pieces; the shown code only ever sets it to this component's own
        /// transform.
        /// </summary>
        Transform transformParent;
        Mesh objectMesh;
        /// <summary>
        /// Prefab index for each placed piece, in order along the spline; UpdateMeshPrefab fills
        /// it.
        /// </summary>
        List<int> prefabIndex;
        List<Mesh> meshes;
        /// <summary>
        /// Per prefab: length along the spline including meshShift, never below 0.05.
        /// </summary>
        List<float> lengths;
        List<Material> materials;
        /// <summary>
        /// Per prefab: the collider's material when the prefab has a collider, otherwise the
        /// component-wide physicMaterial.
        /// </summary>
        List<PhysicMaterial> PhysicMaterials;
        float splineLength = 0;
        float currentLength = 0;
        Collider collider;
        Vector3 orientation;
        bool yoyoDirect;
        float totalLength;
        GameObject go;
        MeshFilter mf;
        MeshBender mb;
        Coroutine collidersCoroutine;
        bool splineReady;

        private void Awake()
        {
            // Edit-mode setup only.
            if (Application.isPlaying)
                return;
            // A component that is already built keeps its existing pieces.
            if (isInit)
                return;
            transformParent = this.transform;
            if (spline == null)
                spline = GetComponent<Spline>();
            if (meshPrefab != null)
            {
                UpdateMeshPrefab();
                CheckSplineLengthChange();
                // Measurement always runs here, but pieces are only rebuilt when updateSpline is
                // set.
                if (updateSpline)
                    Init();
            }
        }

        void Start()
        {
            // In edit mode the collider refresh is restarted so that only one pending refresh
            // exists.
            if (!Application.isPlaying && updateSpline)
            {
                if (collidersCoroutine != null)
                    StopCoroutine(collidersCoroutine);
                collidersCoroutine = StartCoroutine(UpdateCollidersCoroutine());
            }

        }

        IEnumerator UpdateCollidersCoroutine()
        {
            // Waits one frame, so the refresh runs after the frame in which the pieces were built.
            yield return null;
            UpdateColliders();
        }

        public void UpdateColliders()
        {
            // Without a matching bender for each collider the indices cannot be paired, so nothing
            // is touched.
            if (meshCollider == null)
                return;
            if (meshBender.Count != meshCollider.Count)
                return;
            for (int i = 0; i < meshCollider.Count; i++)
            {
                objectMesh = null;
                // sharedMeshes may be shorter than meshCollider; such slots get no mesh and are
                // left as they are.
                if (i < sharedMeshes.Count)
                    objectMesh = sharedMeshes[i];
                if (objectMesh)
                {
                    objectMesh.RecalculateBounds();

                    // A collider that holds a mesh other than this slot's result has that old mesh
                    // destroyed in play mode before the new one is set.
                    if (meshCollider[i].sharedMesh != null
                        && meshCollider[i].sharedMesh != objectMesh)
                    {
                        if (Application.isPlaying)
                        {
                            Destroy(meshCollider[i].sharedMesh);
                        }
                    }
                    // Clearing first means the same mesh is assigned anew even when the reference
                    // is unchanged.
                    meshCollider[i].sharedMesh = null;
                    meshCollider[i].sharedMesh = objectMesh;
                    meshCollider[i].convex = convexColliders;
                    meshCollider[i].isTrigger = isTrigger;
                }
            }
        }

        /// <summary>
        /// Rebuilds all per-prefab data and the piece sequence from scratch. It must run before
        /// CheckSplineLengthChange and UpdateMeshes, which read prefabIndex and lengths. When the
        /// spline is missing or has zero length, the lists stay empty.
        /// </summary>
        public void UpdateMeshPrefab()
        {
            prefabIndex = new List<int>();
            meshes = new List<Mesh>();
            lengths = new List<float>();
            materials = new List<Material>();
            PhysicMaterials = new List<PhysicMaterial>();
            prefabPhysicMaterial = new List<PhysicMaterial>();
            splineLength = 0;
            if (meshPrefab == null)
                meshPrefab = new List<GameObject>();
            if (spline != null)
            {
                if (spline.Length > 0)
                {
                    splineLength = spline.Length;
                    float mshLength;
                    int currentIndex = 0;
                    if (meshPrefab.Count > 0)
                    {
                        {
                            int i = 0;
                            // Null entries are removed from the serialized list itself, so every
                            // index from here on refers to a live prefab.
                            while (i < meshPrefab.Count)
                            {
                                if (meshPrefab[i] == null)
                                {
                                    meshPrefab.RemoveAt(i);
                                }
                                else
                                    i++;
                            }

                            if (meshPrefab.Count > 0)
                            {
                                for (int mp = 0; mp < meshPrefab.Count; mp++)
                                {
                                    // Takes the mesh from the first MeshFilter found in the prefab
                                    // or its children.
                                    meshes.Add(meshPrefab[mp].GetComponentInChildren<MeshFilter>().sharedMesh);
                                    // Where the mesh's local x axis points after the prefab
                                    // rotation and the extra rotation. With no rotation this is
                                    // (1,0,0); after 90 degrees about Y it is (0,0,-1), so the z
                                    // size is measured instead.
                                    orientation = meshPrefab[mp].transform.localRotation * Quaternion.Euler(rotation) * Vector3.right;
                                    // Bounds projected on that axis, times scale.x and the
                                    // prefab's x scale, plus the shift. For example, a 2-unit mesh
                                    // at unit scale with meshShift 0.1 gives 2.1.
                                    lengths.Add((meshes[mp].bounds.size.x * Mathf.Abs(orientation.x)
                                        + meshes[mp].bounds.size.y * Mathf.Abs(orientation.y)
                                        + meshes[mp].bounds.size.z * Mathf.Abs(orientation.z))
                                        * (scale.x * meshPrefab[mp].transform.localScale.x)
                                        + meshShift);
                                    // The 0.05 floor keeps the fill loop below advancing even when
                                    // a negative meshShift would make a length zero or less.
                                    if (lengths[mp] < 0.05f)
                                        lengths[mp] = 0.05f;
                                    materials.Add(meshPrefab[mp].GetComponentInChildren<Renderer>().sharedMaterial);
                                    collider = meshPrefab[mp].GetComponentInChildren<Collider>();
                                    if (collider)
                                    {
                                        // The index mp matches here because exactly one entry per
                                        // prefab is added on each branch.
                                        prefabPhysicMaterial.Add(collider.sharedMaterial);
                                        PhysicMaterials.Add(prefabPhysicMaterial[mp]);
                                    }
                                    else
                                    {
                                        prefabPhysicMaterial.Add(null);
                                        PhysicMaterials.Add(physicMaterial);
                                    }
                                }
                            }
                        }
                        if (meshPrefab.Count > 0)
                        {
                            currentIndex = 0;
                            // Only RANDOM mode picks the first piece at random; every other mode
                            // starts with prefab 0.
                            if (prefabMode == PREFAB_MODE.RANDOM)
                            {
                                currentIndex = UnityEngine.Random.Range(0, meshPrefab.Count);
                            }
                            yoyoDirect = true;
                            //add prefab to spline until max length reached
                            currentLength = 0;

                            // A negative shift uses up |meshShift| of the spline before the first
                            // piece; stretching adds the same amount back.
                            if (meshShift < 0)
                            {
                                if (meshShift < 0)
                                    currentLength = Mathf.Abs(meshShift);
                            }

                            // Only pieces that fit completely are kept. For example, with a
                            // 10-unit spline and 3-unit pieces, three are added (9), the fourth
                            // would reach 12 and is dropped.
                            while (currentLength < splineLength)
                            {
                                //Mesh length + shift

                                mshLength = lengths[currentIndex];
                                currentLength += mshLength;
                                if (currentLength < splineLength)
                                {
                                    prefabIndex.Add(currentIndex);
                                    switch (prefabMode)
                                    {
                                        // Cycles through the prefabs in order: 0,1,2,0,1,2 for
                                        // three prefabs.
                                        case PREFAB_MODE.ORDER:
                                            currentIndex++;
                                            if (currentIndex >= meshPrefab.Count)
                                                currentIndex = 0;
                                            break;
                                        // Bounces between the ends. Three prefabs give
                                        // 0,1,2,1,0,1,2; a single prefab repeats 0 because the
                                        // clamps keep the index in range.
                                        case PREFAB_MODE.YOYO:
                                            if (yoyoDirect)
                                            {
                                                currentIndex++;
                                                if (currentIndex == meshPrefab.Count)
                                                {
                                                    currentIndex = Mathf.Clamp(meshPrefab.Count - 2, 0, (meshPrefab.Count - 1));
                                                    yoyoDirect = false;
                                                }
                                            }
                                            else
                                            {
                                                currentIndex--;
                                                if (currentIndex == -1)
                                                {
                                                    currentIndex = Mathf.Clamp(1, 0, (meshPrefab.Count - 1));
                                                    yoyoDirect = true;
                                                }
                                            }
                                            break;
                                        case PREFAB_MODE.RANDOM:
                                            currentIndex = UnityEngine.Random.Range(0, meshPrefab.Count);
                                            break;
                                        // The first piece is prefab 0 and the middle pieces use
                                        // prefab 1, or 0 when only one prefab exists. The block
                                        // after the loop then makes the last piece the last
                                        // prefab, so three prefabs give 0,1,1,1,2.
                                        case PREFAB_MODE.STARTEND:
                                            if (prefabIndex.Count > 0)
                                                currentIndex = Mathf.Clamp(1, 0, (meshPrefab.Count - 1));
                                            break;
                                    }
                                }
                            }
                            if (prefabMode == PREFAB_MODE.STARTEND)
                            {
                                if (prefabIndex.Count > 0)
                                    prefabIndex[prefabIndex.Count - 1] = meshPrefab.Count - 1;
                            }

                        }
                    }
                }
            }
        }

        void OnEnable()
        {
            // Collider refresh is only scheduled in play mode and only for a component still
            // marked as built.
            if (Application.isPlaying)
            {
                Awake();
                if (isInit)
                {
                    StartCoroutine(UpdateCollidersCoroutine());
                }
            }
        }

        void OnDisable()
        {
            // In play mode, disabling tears down all generated pieces and marks the component
            // unbuilt; in edit mode the pieces stay.
            if (Application.isPlaying)
            {
                isInit = false;
                DestroyObjects(0);
            }
            StopAllCoroutines();
        }

        /// <summary>
        /// Reads prefabIndex and lengths, so it must follow UpdateMeshPrefab.
        /// </summary>
        public void CheckSplineLengthChange()
        {
            if (stretchMeshes)
            {
                totalLength = 0;
                for (int i = 0; i < prefabIndex.Count; i++)
                {
                    totalLength += lengths[prefabIndex[i]];
                }
                if (meshShift < 0)
                {
                    totalLength += Mathf.Abs(meshShift);
                }
                // For example, a 10-unit spline holding three 3-unit pieces gives 10/9 ≈ 1.11, so
                // every piece is drawn about 11% longer and the chain reaches the end.
                stretchRatio = spline.Length / totalLength;
            }
            else
                stretchRatio = 1;

        }

        void OnDestroy()
        {
            DestroyObjects(0);
            DestroyParentSpline();
            StopAllCoroutines();
        }

        public void DestroyParentSpline()
        {
            // In edit mode DestroyImmediate is used, because Destroy is not allowed outside play
            // mode.
            if (parentSpline != null)
            {
                if (Application.isPlaying)
                    Destroy(parentSpline);
                else
                    DestroyImmediate(parentSpline);
                parentSpline = null;
            }
        }

        /// <summary>
        /// With index 0 it clears every per-piece list; otherwise it trims each list down to its
        /// first index entries. In both cases the objects are only destroyed in play mode; in edit
        /// mode they are just dropped from the lists.
        /// </summary>
        public void DestroyObjects(int index)
        {
            if (sharedMeshes == null)
                sharedMeshes = new List<Mesh>();
            if (meshCollider == null)
                meshCollider = new List<SplineMeshColliderContainer>();
            if (meshBender == null)
                meshBender = new List<MeshBender>();
            if (prefabsOverMesh == null)
                prefabsOverMesh = new List<GameObject>();

            if (index == 0)
            {
                while (sharedMeshes.Count > 0)
                {
                    if (sharedMeshes[0])
                    {
                        if (Application.isPlaying)
                            Destroy(sharedMeshes[0]);
                        sharedMeshes[0] = null;
                    }
                    sharedMeshes.RemoveAt(0);
                }

                while (meshBender.Count > 0)
                {
                    if (meshBender[0])
                    {
                        if (Application.isPlaying)
                            Destroy(meshBender[0].gameObject);
                        meshBender[0] = null;
                    }
                    meshBender.RemoveAt(0);
                }

                while (meshCollider.Count > 0)
                {
                    if (meshCollider[0])
                    {
                        if (meshCollider[0].sharedMesh != null)
                            if (Application.isPlaying)
                                Destroy(meshCollider[0].sharedMesh);
                        if (Application.isPlaying)
                            Destroy(meshCollider[0].gameObject);
                        meshCollider[0] = null;
                    }
                    meshCollider.RemoveAt(0);
                }
                while (prefabsOverMesh.Count > 0)
                {
                    if (prefabsOverMesh[0])
                    {
                        if (Application.isPlaying)
                            Destroy(prefabsOverMesh[0].gameObject);
                        prefabsOverMesh[0] = null;
                    }
                    prefabsOverMesh.RemoveAt(0);
                }
                // Fresh lists replace the emptied ones, so the next UpdateMeshes starts creating
                // pieces from index 0.
                sharedMeshes = new List<Mesh>();
                meshCollider = new List<SplineMeshColliderContainer>();
                meshBender = new List<MeshBender>();
                prefabsOverMesh = new List<GameObject>();
            }
            else
            {
                // Trims from the end and keeps the first index pieces unchanged.
                DestroyObject(sharedMeshes, index);
                DestroyObject(prefabsOverMesh, index);
                DestroyObject(meshCollider, index);
                DestroyObject(meshBender, index);
            }
        }

        /// <summary>
        /// The id stored on the container by UpdateMeshes picks the slot. The slot is set to null
        /// rather than removed, so the indices of the other pieces stay aligned, and a later
        /// UpdateMeshes fills the empty slot again.
        /// </summary>
        public void DestroySharedMeshAndCollider(GameObject colliderGameObject)
        {
            int id = colliderGameObject.GetComponent<SplineMeshColliderContainer>().id;
            if (id < sharedMeshes.Count)
            {
                if (sharedMeshes[id])
                {
                    if (Application.isPlaying)
                        Destroy(sharedMeshes[id]);
                    sharedMeshes[id] = null;
                }
            }
            if (id < meshCollider.Count)
            {
                if (meshCollider[id])
                {
                    if (meshCollider[id].sharedMesh != null)
                        if (Application.isPlaying)
                            Destroy(meshCollider[id].sharedMesh);
                    if (Application.isPlaying)
                        Destroy(meshCollider[id].gameObject);
                    meshCollider[id] = null;
                }
            }
        }

        /// <summary>
        /// Removes entries from the end until only id remain. For example, with 5 entries and id 2,
        /// entries 4 and 3 are destroyed in play mode and removed. Entries that are not Unity
        /// objects become null through the as cast.
        /// </summary>
        public void DestroyObject<inputType>(List<inputType> iList, int id)
        {
            while (iList.Count > id)
            {
                if (iList[iList.Count - 1] != null)
                {
                    if (Application.isPlaying)
                        Destroy(iList[iList.Count - 1] as UnityEngine.Object);
                }
                iList.RemoveAt(iList.Count - 1);
            }
        }

        /// <summary>
        /// Builds only once until isInit is cleared: in play mode at once, in edit mode through a
        /// coroutine, and any earlier pending coroutine is stopped first.
        /// </summary>
        public void Init()
        {
            if (!isInit)
            {
                isInit = true;
                if (routine != null)
                    StopCoroutine(routine);
                if (Application.isPlaying)
                    FastInit();
                else
                    routine = StartCoroutine(InitCoroutine());
            }
        }


        Coroutine routine;
        /// <summary>
        /// Polls at the end of each frame until the first curve of the spline has a positive
        /// length, then runs the same rebuild sequence as FastInit.
        /// </summary>
        IEnumerator InitCoroutine()
        {
            splineReady = false;
            // Budget of 100 polls; if the spline is still not ready after that, nothing is
            // rebuilt.
            int waitMax = 100;

            while (!splineReady && waitMax > 0)
            {
                if (spline.curves != null)
                    if (spline.curves.Count > 0)
                        if (spline.curves[0] != null)
                            if (spline.curves[0].Length > 0)
                                splineReady = true;


                if (!splineReady)
                {
                    yield return new WaitForEndOfFrame();
                }
                waitMax--;
            }

            if (splineReady)
            {
                UpdateMeshPrefab();
                CheckSplineLengthChange();
                DestroyObjects(0);
                UpdateMeshes();
            }
        }

        /// <summary>
        /// Full synchronous rebuild: measure, compute the stretch ratio, clear, then place the
        /// pieces. The optional templates replace meshBenderPrefab and meshColliderPrefab, which
        /// are only instantiated outside play mode.
        /// </summary>
        public void FastInit(bool updateColliders = true, MeshBender mb = null, SplineMeshColliderContainer mc = null)
        {
            // activeSelf checks only this GameObject, not its parents.
            if (this.gameObject.activeSelf)
            {

                // Marks the component as one that rebuilds, so later Awake and Start calls in edit
                // mode act on it.
                updateSpline = true;

                if (mb != null)
                    meshBenderPrefab = mb;
                if (mc != null)
                    meshColliderPrefab = mc;


                transformParent = this.transform;
                if (spline == null)
                    spline = GetComponent<Spline>();
                UpdateMeshPrefab();
                CheckSplineLengthChange();
                DestroyObjects(0);
                UpdateMeshes();
                if (collidersCoroutine != null)
                    StopCoroutine(collidersCoroutine);
                // The colliders receive their meshes one frame later, unless the caller passes
                // false.
                if (this.gameObject.activeSelf && updateColliders)
                    collidersCoroutine = StartCoroutine(UpdateCollidersCoroutine());
            }
        }


        /// <summary>
        /// Working values that GetCurveSample and UpdateMeshes overwrite for each piece; nothing
        /// reads them between calls.
        /// </summary>
        float dist;
        CurveSample curveSample;
        Quaternion sampleRotation;
        Vector3 samplePos;
        Vector3 prefabRotation;
        Vector3 prefabNewScale;
        Vector3 rot;
        int prefabID;
        Vector3? perpendicular;
        MeshBender meshBenderInstance;
        SplineMeshColliderContainer meshColliderInstance;
        GameObject prefabOverMeshInstance;
        MeshRenderer tmpRenderer;


        /// <summary>
        /// Spline sample at the centre of a piece, not counting its shift gap: the stretched
        /// lengths of the earlier pieces plus half of this piece's stretched length without the
        /// shift.
        /// </summary>
        private CurveSample GetCurveSample(int index)
        {
            dist = 0;
            //Get their position on the spline
            //Add offset by computing distance from last prefabs
            if (index > 0)
            {
                for (int i = 0; i < index; i++)
                    dist += lengths[prefabIndex[i]] * stretchRatio;
                // For example, pieces of 2.1 with meshShift 0.1 and ratio 1 give index 2 the
                // distance 4.2 + 2.0 × 0.5 = 5.2.
                dist +=  (lengths[prefabIndex[index]] - meshShift) * stretchRatio * 0.5f;
            }
            else
            {
                dist += (lengths[prefabIndex[index]] - meshShift) * stretchRatio * 0.5f;
            }
            // Clamped, so a chain longer than the spline samples its end instead of going past it.
            dist = Mathf.Clamp(dist, 0, spline.Length);
            return spline.GetSampleAtDistance(dist);
        }

        /// <summary>
        /// Creates or reuses one bender, one collider container and an optional overlay prefab per
        /// entry of prefabIndex. Slots that are missing or null are filled and existing ones are
        /// reconfigured. Collider meshes are not set here; UpdateColliders does that from
        /// sharedMeshes.
        /// </summary>
        public void UpdateMeshes()
        {
            for (int i = 0; i < prefabIndex.Count; i++)
            {
                prefabID = prefabIndex[i];

                curveSample = GetCurveSample(i);

                // A missing sample stops the whole pass, so later pieces are not built.
                if (curveSample == null)
                    break;

                if (prefabToAddOverMesh != null)
                {
                    if (i > prefabsOverMesh.Count - 1)
                    {
                        prefabOverMeshInstance = Instantiate(prefabToAddOverMesh, transformParent);
                        prefabsOverMesh.Add(prefabOverMeshInstance);
                    }
                    else
                    {
                        if (prefabsOverMesh[i] == null)
                        {
                            prefabOverMeshInstance = Instantiate(prefabToAddOverMesh, transformParent);
                            prefabsOverMesh[i] = prefabOverMeshInstance;
                        }
                    }

                    // The overlay is a child of transformParent, so the sample location is used as
                    // its local position.
                    prefabsOverMesh[i].transform.localPosition = curveSample.location;
                    // The inverse of this transform's rotation, used as the local rotation,
                    // cancels the parent's rotation.
                    prefabRotation = Quaternion.Inverse(this.transform.rotation).eulerAngles;
                    prefabsOverMesh[i].transform.localRotation = Quaternion.Euler(prefabRotation);
                    // The stretched scale is rotated by this transform's rotation and made
                    // positive. For example, (1,1,2) under a 90 degree yaw becomes (2,1,-1), which
                    // gives (2,1,1).
                    prefabNewScale = this.transform.rotation * new Vector3(scale.x * stretchRatio, scale.y, scale.z);
                    prefabsOverMesh[i].transform.localScale =
                        new Vector3(Mathf.Abs(prefabNewScale.x),
                        Mathf.Abs(prefabNewScale.y),
                        Mathf.Abs(prefabNewScale.z));
                }

                // A bender is created when the list is too short or the slot is null: edit mode
                // instantiates the template at the identity local pose, and play mode takes one
                // from the pool.
                if (i > meshBender.Count - 1)
                {
                    if (!Application.isPlaying)
                    {
                        meshBenderInstance = Instantiate(meshBenderPrefab);
                        meshBenderInstance.transform.SetParent(transform);
                        meshBenderInstance.transform.localPosition = Vector3.zero;
                        meshBenderInstance.transform.localRotation = Quaternion.identity;
                        meshBenderInstance.transform.localScale = Vector3.one;
                    }
                    else
                        meshBenderInstance = AAPoolManager.instance.GetNewMeshBender(transform);
                    meshBender.Add(meshBenderInstance);

                }
                else if (meshBender[i] == null)
                {
                    if (!Application.isPlaying)
                    {
                        meshBenderInstance = Instantiate(meshBenderPrefab);
                        meshBenderInstance.transform.SetParent(transform);
                        meshBenderInstance.transform.localPosition = Vector3.zero;
                        meshBenderInstance.transform.localRotation = Quaternion.identity;
                        meshBenderInstance.transform.localScale = Vector3.one;
                    }
                    else
                        meshBenderInstance = AAPoolManager.instance.GetNewMeshBender(transform);
                    meshBender[i] = meshBenderInstance;
                }

                meshBenderInstance = meshBender[i];

                // Re-parented on every pass, because a previous pass may have moved it under an
                // overlay prefab.
                meshBenderInstance.transform.SetParent(transformParent);
                meshBenderInstance.transform.localPosition = Vector3.zero;

                if (copyLayerFromPrefab)
                    meshBenderInstance.gameObject.layer = meshPrefab[prefabID].gameObject.layer;

                tmpRenderer = meshBenderInstance.gameObject.GetComponent<MeshRenderer>();
                if (material != null)
                    tmpRenderer.sharedMaterial = material;
                else
                    tmpRenderer.sharedMaterial = materials[prefabID];

                if (castShadows)
                {
                    tmpRenderer.shadowCastingMode = ShadowCastingMode.On;
                }
                else
                {
                    tmpRenderer.shadowCastingMode = ShadowCastingMode.Off;
                }

                tmpRenderer.receiveShadows = receiveShadows;

                rot = meshPrefab[prefabID].transform.localRotation.eulerAngles;
                // The prefab's local rotation is rebuilt from its Euler angles and combined with
                // the extra rotation. Scaling along x includes stretchRatio, so the mesh fills its
                // stretched interval.
                meshBenderInstance.Source = SourceMesh.Build(meshes[prefabID])
                    .Rotate(Quaternion.Euler(rot.x, rot.y, rot.z) * Quaternion.Euler(rotation))
                    .Scale(new Vector3(scale.x * stretchRatio * meshPrefab[prefabID].transform.localScale.x,
                    scale.y * meshPrefab[prefabID].transform.localScale.y,
                    scale.z * meshPrefab[prefabID].transform.localScale.z));
                // One mesh copy per bender; the chain comes from the separate benders, not from
                // repeating the mesh.
                meshBenderInstance.Mode = MeshBender.FillingMode.Once;

                // Sum of the stretched full lengths, shift included, of the earlier pieces. With
                // pieces of 2.1, the pieces start at 0, 2.1 and 4.2, leaving a 0.1 gap after each
                // 2-unit mesh.
                rate = 0;
                for (int r = 0; r < i; r++)
                    rate += lengths[prefabIndex[r]] * stretchRatio;

                meshBenderInstance.SetInterval(spline, rate, 0.0f);

                //the final mesh
                if (i > sharedMeshes.Count - 1)
                {
                    // A filled slot keeps its existing mesh; after DestroyObjects(0) the list is
                    // empty, so every result is appended.
                    sharedMeshes.Add(meshBenderInstance.result);
                }
                else
                {
                    if (sharedMeshes[i] == null)
                        sharedMeshes[i] = meshBenderInstance.result;
                }

                //Colliders
                if (i > meshCollider.Count - 1)
                {
                    // The collider template is only used outside play mode and when it is set;
                    // otherwise a pooled container is used, even in edit mode.
                    if (!Application.isPlaying && meshColliderPrefab != null)
                        meshColliderInstance = Instantiate(meshColliderPrefab, meshBenderInstance.transform.parent);
                    else
                        meshColliderInstance = AAPoolManager.instance.GetNewMeshCollider(meshBenderInstance.transform.parent);
                    meshCollider.Add(meshColliderInstance);
                }
                else
                {
                    if (meshCollider[i] == null)
                    {
                        if (!Application.isPlaying && meshColliderPrefab != null)
                            meshColliderInstance = Instantiate(meshColliderPrefab, meshBenderInstance.transform.parent);
                        else
                            meshColliderInstance = AAPoolManager.instance.GetNewMeshCollider(meshBenderInstance.transform.parent);
                        meshCollider[i] = meshColliderInstance;
                    }
                }
                meshColliderInstance = meshCollider[i];
                meshColliderInstance.convex = convexColliders;
                meshColliderInstance.isTrigger = isTrigger;
                // DestroySharedMeshAndCollider reads this id to find the slot again.
                meshColliderInstance.id = i;
                if (PhysicMaterials[prefabID] != null)
                {
                    meshColliderInstance.sharedMaterial = PhysicMaterials[prefabID];
                }
                else
                {
                    meshColliderInstance.sharedMaterial = physicMaterial;
                }

                // The collider and the bender share a parent and now a local pose, so parenting
                // the collider under the bender keeps its world pose and leaves it aligned with
                // the bender.
                meshColliderInstance.transform.localPosition = meshBenderInstance.transform.localPosition;
                meshColliderInstance.transform.localRotation = meshBenderInstance.transform.localRotation;
                meshColliderInstance.transform.localScale = meshBenderInstance.transform.localScale;
                meshColliderInstance.transform.SetParent(meshBenderInstance.transform);
                // Converts the mask to one layer index, since a GameObject can be on only one
                // layer.
                meshColliderInstance.gameObject.layer = ToLayer(layerForColliders.value);
                if (meshShift > 0)
                {
                    meshColliderInstance.gameObject.tag = tagIfMeshShiftPositive;
                }
                else
                {
                    meshColliderInstance.gameObject.tag = tagForCollider;
                }
                // Both objects are moved under the overlay and keep their world pose, and the
                // overlay takes the tag of the piece's prefab.
                if (prefabToAddOverMesh != null)
                {
                    meshBenderInstance.transform.SetParent(prefabsOverMesh[i].transform);
                    meshColliderInstance.transform.SetParent(prefabsOverMesh[i].transform);

                    prefabsOverMesh[i].tag = meshPrefab[prefabID].tag;
                }

            }
        }

        /// <summary>
        /// Converts a bitmask to a single layer index.
        /// If you pass in a bitmask of more than one layer, only the first one, starting from the least significant bit, will be converted.
        /// </summary>
        public static int ToLayer(int bitmask)
        {
            // A mask of 0, or any negative mask (bit 31 set), returns 31. A positive mask is
            // halved until it reaches 1 while counting steps, so 8, which is only layer 3, gives
            // 3.
            var result = bitmask > 0 ? 0 : 31;
            while (bitmask > 1)
            {
                bitmask = bitmask >> 1;
                result++;
            }

            return result;
        }

        /// <summary>
        /// Copies the spline geometry and settings from another instance and rebuilds at once. The
        /// list copy shares the same prefab objects, and shadow settings and both templates stay as
        /// they were on this instance.
        /// </summary>
        public void CopySplineMesh(MeshAlongSplineV2 splineMesh, bool colliderUpdate)
        {
            spline.CopySpline(splineMesh.spline);
            meshPrefab = new List<GameObject>(splineMesh.meshPrefab);
            prefabMode = splineMesh.prefabMode;
            material = splineMesh.material;
            meshShift = splineMesh.meshShift;
            rotation = splineMesh.rotation;
            scale = splineMesh.scale;
            objectNamePrefix = splineMesh.objectNamePrefix;
            layerForColliders = splineMesh.layerForColliders;
            tagForCollider = splineMesh.tagForCollider;
            tagIfMeshShiftPositive = splineMesh.tagIfMeshShiftPositive;
            prefabToAddOverMesh = splineMesh.prefabToAddOverMesh;
            movePrefabFromCenter = splineMesh.movePrefabFromCenter;
            physicMaterial = splineMesh.physicMaterial;
            stretchMeshes = splineMesh.stretchMeshes;
            convexColliders = splineMesh.convexColliders;
            isTrigger = splineMesh.isTrigger;
            copyLayerFromPrefab = splineMesh.copyLayerFromPrefab;
            updateSpline = splineMesh.updateSpline;
            FastInit(colliderUpdate);
        }

        /// <summary>
        /// Only swaps prefabs, order mode, materials and scale, without rebuilding; the change
        /// shows after the next FastInit or Init. The materials are set on the GameObjects listed
        /// by the skin itself, not on copies.
        /// </summary>
        public void UpdateSkin(ElementSkinUpgrade skinUpgrade)
        {
            meshPrefab = new List<GameObject>(skinUpgrade.armsGameObjects);
            prefabMode = skinUpgrade.prefabOrder;
            if (skinUpgrade.armsMaterials.Count > 0)
            {
                for (int i = 0; i < meshPrefab.Count; i++)
                {
                    // Materials repeat by modulo when there are fewer of them than prefabs: three
                    // prefabs with two materials get 0, 1, 0. Colors are applied only inside this
                    // branch, so they need at least one material.
                    var material = skinUpgrade.armsMaterials[i % skinUpgrade.armsMaterials.Count];
                    meshPrefab[i].GetComponent<Renderer>().material = material;
                    if (skinUpgrade.armsColors.Count > 0)
                    {
                        meshPrefab[i].GetComponent<Renderer>().material.color = skinUpgrade.armsColors[i % skinUpgrade.armsColors.Count];
                    }
                }
            }
            scale = skinUpgrade.armScale;
        }

        /// <summary>
        /// Snaps every node onto the XZ grid and sets y to 0 for both position and direction.
        /// </summary>
        [ContextMenu("APPLY GRID")]
        public void ApplyGrid()
        {
            if (spline != null)
            {
                for (int i = 0; i < spline.nodes.Count; i++)
                {
                    var tmp = spline.nodes[i];
                    // The int cast truncates toward zero. With a step of 0.5, an x of 1.7 becomes
                    // 3 × 0.5 = 1.5 and -1.7 becomes -1.5.
                    tmp.Position = new Vector3((int)(tmp.Position.x / posPrecision) * posPrecision, 0, (int)(tmp.Position.z / posPrecision) * posPrecision);
                    tmp.Direction = new Vector3((int)(tmp.Direction.x / dirPrecision) * dirPrecision, 0, (int)(tmp.Direction.z / dirPrecision) * dirPrecision);
                }
            }
        }

        /// <summary>
        /// Templates instantiated for benders and colliders outside play mode; FastInit may replace
        /// them.
        /// </summary>
        [SerializeField]
        public MeshBender meshBenderPrefab;
        [SerializeField]
        public SplineMeshColliderContainer meshColliderPrefab;
    }
}
