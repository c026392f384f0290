/*
 * Builds an arm's spline from a stored shape. Init maps a terrain feature string to the arm types
 * allowed for it, PickRandomArm draws a shape of one of those types from ArmList, and DrawSpline
 * places the spline nodes on the shape's points, smooths them and rebuilds the mesh. Shadow flags
 * are copied onto the mesh builder before each build. Clear tears down what the spline builders
 * made. ArmShapeList is the serialized record behind each shape: its points, its type and the
 * smoothing handed to the smoother's curvature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalroDor.Internal;
using TalroDor.Internal.Localization;
using UnityEngine;
using TalroDor.Internal.Spline;
using TalroDor.Internal.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

namespace TalroDor.DrawClimber
{
    public class ArmShape : TalroDor.Internal.AAMonoBehaviour
    {
        [SerializeField] public SOArmList ArmList;


        public float splineDeformRatio;
        public bool randomOrientation;
        private SplineNode node;
        private int nodeCount;
        private Vector3Int randomRot;
        [SerializeField] public TalroDor.Internal.Spline.Spline spline;
        [SerializeField] public MeshAlongSplineV2 meshAlongSpline;
        [SerializeField] public SplineSmoother splineSmoother;

        private bool IsArmListNull()
        {
            return ArmList == null;
        }
        public bool castShadows = true;
        public bool receiveShadows = false;
        /// <summary>
        /// Added to each node's y, lifting the whole arm by 0.1 in spline space.
        /// </summary>
        private float meshNormalShift = .1f;

        public GlobalString[] portionFeatures;
        public void Init(string portionFeature = "", List<int> indexList = null, bool canGoFast = false)
        {
            // A null feature skips every pick and only rebuilds the current spline mesh after the
            // switch; any string not listed, including the default argument, joins the NONE to
            // _END cases in the default branch.
            switch (portionFeature)
            {
                case null:
                    break;
                case "NONE":
                case "DOWNHILL":
                case "HOLE":
                case "_START":
                case "_END":
                default:
                    ArmShapeList armShapeList1;
                    // canGoFast swaps CRAWL for FAST here but only adds FAST in the second group;
                    // MOUNTAIN, STAIR and WALL allow only CLIMB, and TUNNEL only CRAWL, whatever
                    // canGoFast is.
                    if (!canGoFast)
                        armShapeList1 = PickRandomArm(new List<ARM_TYPE>() { ARM_TYPE.NORMAL, ARM_TYPE.CLIMB, ARM_TYPE.CRAWL }, indexList);
                    else
                        armShapeList1 = PickRandomArm(new List<ARM_TYPE>() { ARM_TYPE.NORMAL, ARM_TYPE.CLIMB, ARM_TYPE.FAST }, indexList);

                    // A null pick leaves the spline and mesh as they were; every branch returns,
                    // so the rebuild after the switch runs only in the null case.
                    if (armShapeList1 != null)
                    {
                        meshAlongSpline.castShadows = castShadows;
                        meshAlongSpline.receiveShadows = receiveShadows;
                        splineSmoother.curvature = armShapeList1.smoothing;
                        // Climb shapes are drawn with dontRevert set, which keeps their axes
                        // unswapped and mirrors both axes together.
                        DrawSpline(armShapeList1.vector3List, spline, meshAlongSpline, armShapeList1.armType == ARM_TYPE.CLIMB);
                    }
                    return;
                case "SLOPE":
                case "WATER":
                case "DOTTED":
                case "OBSTACLE":
                    ArmShapeList armShapeList2;
                    if (!canGoFast)
                        armShapeList2 = PickRandomArm(new List<ARM_TYPE>() { ARM_TYPE.NORMAL, ARM_TYPE.CLIMB }, indexList);
                    else
                        armShapeList2 = PickRandomArm(new List<ARM_TYPE>() { ARM_TYPE.NORMAL, ARM_TYPE.CLIMB, ARM_TYPE.FAST }, indexList);
                    if (armShapeList2 != null)
                    {
                        meshAlongSpline.castShadows = castShadows;
                        meshAlongSpline.receiveShadows = receiveShadows;
                        splineSmoother.curvature = armShapeList2.smoothing;
                        DrawSpline(armShapeList2.vector3List, spline, meshAlongSpline, armShapeList2.armType == ARM_TYPE.CLIMB);
                    }
                    return;
                case "MOUNTAIN":
                case "STAIR":
                case "WALL":
                    // claim arm list
                    var armShapeList3 = PickRandomArm(new List<ARM_TYPE>() { ARM_TYPE.CLIMB }, indexList);
                    if (armShapeList3 != null)
                    {
                        meshAlongSpline.castShadows = castShadows;
                        meshAlongSpline.receiveShadows = receiveShadows;
                        splineSmoother.curvature = armShapeList3.smoothing;
                        DrawSpline(armShapeList3.vector3List, spline, meshAlongSpline, armShapeList3.armType == ARM_TYPE.CLIMB);
                    }
                    return;
                case "TUNNEL":
                    // claim arm list
                    var armShapeList4 = PickRandomArm(new List<ARM_TYPE>() { ARM_TYPE.CRAWL }, indexList);
                    if (armShapeList4 != null)
                    {
                        meshAlongSpline.castShadows = castShadows;
                        meshAlongSpline.receiveShadows = receiveShadows;
                        splineSmoother.curvature = armShapeList4.smoothing;
                        DrawSpline(armShapeList4.vector3List, spline, meshAlongSpline, armShapeList4.armType == ARM_TYPE.CLIMB);
                    }
                    return;
            }

            meshAlongSpline.castShadows = castShadows;
            meshAlongSpline.receiveShadows = receiveShadows;
            meshAlongSpline.FastInit();
        }

        /// <summary>
        /// Without indexList every shape may be picked; a list given must not be empty, because it
        /// is indexed before any check. Picks are removed as they are made, so the same list,
        /// shared across calls, gives no repeats until it is spent.
        /// </summary>
        ArmShapeList PickRandomArm(List<ARM_TYPE> armTypes, List<int> indexList = null)
        {
            // Without a shared list, each call starts from all indices, so nothing prevents
            // repeats across calls.
            if (indexList == null)
                indexList = Enumerable.Range(0, ArmList.armShapeList.Count).ToList();
            int randIndex = Random.Range(0, indexList.Count);
            ArmShapeList randomArmShapeList = ArmList.armShapeList[indexList[randIndex]];
            indexList.RemoveAt(randIndex);

            // Draws without replacement until a shape of an allowed type comes up. Example:
            // indexList [0, 1, 2] with only shape 1 allowed: drawing 2, then 0, then 1 returns
            // shape 1 and leaves the list empty.
            if (!armTypes.Contains(randomArmShapeList.armType)) //climber değilse
            {
                while (indexList.Count > 0)
                {
                    randIndex = Random.Range(0, indexList.Count);
                    randomArmShapeList = ArmList.armShapeList[indexList[randIndex]];
                    indexList.RemoveAt(randIndex);
                    if (armTypes.Contains(randomArmShapeList.armType))
                        break;
                }
            }

            //climber bulamadık listede yoksa baştan seçmek için
            if (indexList.Count == 0 && !armTypes.Contains(randomArmShapeList.armType))
            {
                // The refill is a new local list, so the caller's list stays empty; if no shape in
                // ArmList has an allowed type, the last one drawn is returned whatever its type.
                indexList = new List<int>();
                for (int i = 0; i < ArmList.armShapeList.Count; i++)
                {
                    indexList.Add(i);
                }
                while (indexList.Count > 0)
                {
                    randIndex = Random.Range(0, indexList.Count);
                    randomArmShapeList = ArmList.armShapeList[indexList[randIndex]];
                    indexList.RemoveAt(randIndex);
                    if (armTypes.Contains(randomArmShapeList.armType))
                        break;
                }
            }

            return randomArmShapeList;
        }

        void DrawSpline(List<Vector3> wayPoints, TalroDor.Internal.Spline.Spline tmpSpline, MeshAlongSplineV2 tmpMeshAlongSpline, bool dontRevert = false)
        {
            nodeCount = wayPoints.Count;
            int i = 0;
            // set random rotation for arm
            randomRot = Vector3Int.one;
            // Made non-negative so the jitter range below runs from -ratio to +ratio.
            splineDeformRatio = Mathf.Abs(splineDeformRatio);
            // The node count follows the waypoint count but never drops below 2; with fewer
            // waypoints, the extra nodes keep their earlier positions.
            while (tmpSpline.nodes.Count < nodeCount)
                tmpSpline.AddNode(new SplineNode(Vector3.zero, Vector3.zero));

            while (tmpSpline.nodes.Count > nodeCount && tmpSpline.nodes.Count > 2)
                tmpSpline.RemoveNode(tmpSpline.nodes.Last());
            tmpSpline.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            // randomRot holds ±1 mirror factors, reset to 1 above so a previous call's mirroring
            // does not carry over; x flips on a coin toss, and z copies x for climb shapes or
            // takes its own toss otherwise.
            if (randomOrientation)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                    randomRot.x = -1;
                if (dontRevert)
                    randomRot.z = randomRot.x;
                else if (UnityEngine.Random.Range(0, 2) == 0)
                    randomRot.z = -1;
            }
            // A further toss, never made for climb shapes, swaps the local x and y of each point.
            if (randomOrientation && !dontRevert && UnityEngine.Random.Range(0, 2) == 0)
            {
                for (i = 0; i < wayPoints.Count; i++)
                {
                    node = tmpSpline.nodes[i];
                    Vector3 localPoint = transform.InverseTransformPoint(wayPoints[i]);
                    // Swapped layout: local y feeds node x and local x feeds node z.
                    node.Position = new Vector3((localPoint.y + Random.Range(-splineDeformRatio, splineDeformRatio)) * randomRot.z, localPoint.z + meshNormalShift, (localPoint.x + Random.Range(-splineDeformRatio, splineDeformRatio)) * randomRot.x);
                    node.Up = Vector3.up;
                }
            }
            else
            {
                for (i = 0; i < wayPoints.Count; i++)
                {
                    node = tmpSpline.nodes[i];
                    // Waypoints are taken as world positions and brought into this object's local
                    // space; local z becomes the node height plus the shift, while x and y, each
                    // jittered and mirrored, fill the other two axes. Example with ratio 0 and no
                    // mirror or swap: local (1, 2, 0) becomes node (1, 0.1, 2).
                    Vector3 localPoint = transform.InverseTransformPoint(wayPoints[i]);
                    node.Position = new Vector3((localPoint.x + Random.Range(-splineDeformRatio, splineDeformRatio)) * randomRot.x, localPoint.z + meshNormalShift, (localPoint.y + Random.Range(-splineDeformRatio, splineDeformRatio)) * randomRot.z);
                    node.Up = Vector3.up;
                }
            }
            // smooth mesh
            splineSmoother.SmoothAll();
            // The mesh is rebuilt only after smoothing, so it follows the smoothed nodes.
            tmpMeshAlongSpline.FastInit();
        }

        /// <summary>
        /// Clears every spline-built mesh and prefab under this arm, along with their parent splines.
        /// The second pass, once over the older MeshAlongSpline, finds nothing left to clear.
        /// </summary>
        public void Clear()
        {
            var tmpMeshAlongSpline = transform.GetComponentsInChildren<MeshAlongSplineV2>();
            for (int i = 0; i < tmpMeshAlongSpline.Length; i++)
            {
                tmpMeshAlongSpline[i].DestroyObjects(0);
                tmpMeshAlongSpline[i].DestroyParentSpline();
            }
            var tmpMMeshAlongSpline = transform.GetComponentsInChildren<MeshAlongSplineV2>();
            for (int i = 0; i < tmpMMeshAlongSpline.Length; i++)
            {
                tmpMMeshAlongSpline[i].DestroyObjects(0);
                tmpMMeshAlongSpline[i].DestroyParentSpline();
            }
            // Prefabs placed along splines are removed separately from the mesh builders.
            foreach (var item in transform.GetComponentsInChildren<PrefabAlongSpline>())
            {
                item.DestroyAll();
            }
        }
    }
    /// <summary>
    /// Serialized shape record: points that DrawSpline reads as world positions, the type
    /// PickRandomArm filters on, and the curvature for the smoother, 0.1 by default.
    /// </summary>
    [Serializable]
    public class ArmShapeList
    {
        public List<Vector3> vector3List;
        public ARM_TYPE armType;
        public float smoothing = .1f;
    }
}
