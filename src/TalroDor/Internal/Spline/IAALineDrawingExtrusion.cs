/*
 * Turns a finger or mouse drag across a plane collider into a list of world points, shows them as
 * a LineRenderer preview, then builds a spline and extruded mesh along them. StartDrawing sets an
 * ink-based length limit and subscribes the handlers to the static EasyTouch events; Update feeds
 * the mouse through the same handlers. The touch-start handler resets the drawing and takes a
 * first point, and the swipe handler adds points until the length cap is reached. Either the swipe
 * handler (on hitting the cap) or touch-up calls UpdateSpline, which calls BuildSpline and then
 * raises meshCreatedEvent and the callback. Awake must run before drawing, because it creates the
 * point lists, reads the plane's layer and picks the camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace TalroDor.Internal.Spline
{
    [Serializable]
    public class IAALineDrawingExtrusion : MonoBehaviour
    {
        /// <summary>
        /// Incremented on every touch-up that passes the finger check, whether or not a drawing
        /// came of it, and reset only in Awake; OnLevelCompleted reports it.
        /// </summary>
        [ReadOnly]
        private int drawCountForLevel = 0;

        public Camera camera;
        public Spline splinePrefab;
        public Spline spline;
        public MeshAlongSplineV2 meshAlongSpline;
        public LineRenderer lineRenderer;

        public Vector3 meshScale = Vector3.one;
        public float meshNormalShift = 0.25f;
        public float lineNormalShift = 0.1f;
        /// <summary>
        /// Caps the summed length of all accepted steps in one drawing; reaching it ends the
        /// drawing in the swipe handler.
        /// </summary>
        public float maxLineLength = 4f;
        /// <summary>
        /// A step shorter than this is ignored, and lastPoint stays put, so the next step is still
        /// measured from the same point.
        /// </summary>
        public float minLineLength = 0.1f;
        /// <summary>
        /// With ink_value_to_use between 0 and 1, StartDrawing lerps between this and
        /// levelMaxLineLength to get maxFullLineLength.
        /// </summary>
        public float levelOneLineLength = 1f;
        public float levelMaxLineLength = 100f;
        public Vector2 fingerShiftScreenRatio = Vector2.zero;
        /// <summary>
        /// A pixel offset added to Input.mousePosition in GetRaycastPoint; both axes are scaled by
        /// Screen.height.
        /// </summary>
        private Vector2Int fingerShift;
        public bool stopDrawingOnOtherLayer = true;
        public Transform drawingPlane;
        public BoxCollider planeCollider;
        /// <summary>
        /// Distance by which BuildSpline pushes each end point further out along its end segment,
        /// applied only when there are more than three points.
        /// </summary>
        public float tipShiftExtrusion = 0f;
        public bool makeExtrusion = true;
        public bool activateOnAwake = false;
        [HideInInspector]
        public List<LineRenderer> lineRenderers = new List<LineRenderer>();
        public Transform parentForSpline = null;
        public bool duplicateSpline = false;
        public float drawingLerp = 0.1f;
        /// <summary>
        /// At zero or less, the mesh is built only when a drawing ends and the preview line is
        /// hidden then; a positive N also rebuilds while drawing, every N frames.
        /// </summary>
        private int updateMeshEveryNFrame = 0;
        public bool castShadows = true;
        public bool duplicateLineRenderer = false;
        [HideInInspector]
        public List<Vector3> pointList = null;
        /// <summary>
        /// Runs parallel to pointList, one surface normal per point at the same index;
        /// UpdateLineRenderer reads normalList[i] for each point, so both lists must grow together.
        /// </summary>
        private List<Vector3> normalList;
        /// <summary>
        /// Physics hits count only on this layer, which comes from drawingPlane in Awake.
        /// </summary>
        private int planeLayer;
        /// <summary>
        /// Path length past which, with the incremental-ink test on, steps are still measured but
        /// no longer stored as points.
        /// </summary>
        private float maxFullLineLength;
        private Bounds drawingBounds;
        /// <summary>
        /// When set, a swipe whose physics raycast misses the plane's layer ends the drawing, and
        /// the points gathered so far are built.
        /// </summary>
        public bool resetDrawingOutsideBounds = false;
        private Plane virtualPlane;
        public bool receiveShadows = true;

        [SerializeField]
        private protected DrawClimber.Upgrade.ArmUpgradePack armUpgradePack;
        [SerializeField]
        private protected GlobalFloat ink_value_to_use;

        [SerializeField]
        private protected AAGameEvent meshCreatedEvent;
        [SerializeField]
        private protected AAGameEvent startDrawingEvent;
        [SerializeField]
        private protected AAGameEvent stopDrawingEvent;
        [SerializeField]
        private protected AAGameEvent drawingEvent;
        [SerializeField]
        private protected AAGameEventVector3 drawingPointWithoutInkEvent;

        public bool saveDrawings;

        public SOArmList ArmShapeList;
        
        public virtual void Awake()
        {
            drawCountForLevel = 0;
            meshAlongSpline.scale = meshScale;
            spline.gameObject.SetActive(false);
            lineRenderer.gameObject.SetActive(false);
            planeLayer = drawingPlane.gameObject.layer;
            if (camera == null)
            {
                camera = Camera.main;
            }
            // For example, with Screen.height 1920 and a ratio of (0, 0.05), the offset is (0, 96)
            // pixels.
            fingerShift = new Vector2Int((int)(Screen.height * fingerShiftScreenRatio.x), (int)(Screen.height * fingerShiftScreenRatio.y));
            pointList = new List<Vector3>();
            normalList = new List<Vector3>();
            UpdateBounds();
            if (activateOnAwake)
            {
                StartDrawing();
            }
        }

        /// <summary>
        /// Plane through the collider's position with its up axis as the normal; drag positions are
        /// projected onto it and checked against the collider's world bounds.
        /// </summary>
        public void UpdateBounds()
        {
            drawingBounds = planeCollider.bounds;
            virtualPlane = new Plane(planeCollider.transform.up, planeCollider.transform.position);

        }

        /// <summary>
        /// Only one callback is held; setting a new one replaces the old.
        /// </summary>
        private Action<Spline> MeshCreatedCallback;

        public virtual void SetMeshCreatedCallback(Action<Spline> callback)
        {
            MeshCreatedCallback = callback;
        }

        public virtual void SetParentForSpline(Transform parent, bool duplicate = true)
        {
            parentForSpline = parent;
            duplicateSpline = duplicate;
        }

        public virtual void StartDrawing()
        {
            // Mathf.Lerp clamps t to 0..1; for example, 1 and 100 with ink 0.5 give 50.5.
            maxFullLineLength = Mathf.Lerp(levelOneLineLength, levelMaxLineLength, ink_value_to_use.value);
            EnableTouch();
        }
        public virtual void StopDrawing(bool eraseSpline = true)
        {
            DisableTouch();
            if (eraseSpline)
            {
                EraseSpline();
            }
        }
        /// <summary>
        /// Clears the points and meshes and hides the preview line and the rig's spline, without
        /// raising any event.
        /// </summary>
        public virtual void EraseSpline()
        {
            if (lineRenderer)
            {
                lineRenderer.gameObject.SetActive(false);
            }

            swipeDown = false;
            totalSegmentLength = 0f;
            pointList = new List<Vector3>();
            normalList = new List<Vector3>();
            if (meshAlongSpline != null)
            {
                meshAlongSpline.DestroyObjects(0);
            }
            if (spline != null)
            {
                spline.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// GetComponentsInChildren includes the parent itself, so a MeshAlongSplineV2 on the parent
        /// gets destroyed along with all below it.
        /// </summary>
        public virtual void EraseSplinesInTransform(Transform parent)
        {
            var splines = parent.gameObject.GetComponentsInChildren<MeshAlongSplineV2>();
            for (var i = 0; i < splines.Length; ++i)
            {
                if (splines[i] != null)
                {
                    splines[i].DestroyObjects(0);
                }
                Destroy(splines[i].gameObject);
            }
        }

        /// <summary>
        /// Unsubscribes from the static EasyTouch events so they no longer call into a disabled or
        /// destroyed component, and erases the current drawing.
        /// </summary>
        private void OnDisable()
        {
            StopDrawing();
        }

        private void OnDestroy()
        {
            StopDrawing();
        }

        private bool touchEnabled;

        /// <summary>
        /// Unsubscribing first keeps a second StartDrawing from adding each handler twice; removing
        /// a delegate that was never added does nothing.
        /// </summary>
        private void EnableTouch()
        {
            DisableTouch();
            touchEnabled = true;
            EasyTouch.On_TouchStart += EasyTouchOnTouchStart;
            EasyTouch.On_TouchUp += EasyTouchOnTouchUp;
            EasyTouch.On_Swipe += EasyTouchOnSwipe;
        }

        private void DisableTouch()
        {
            touchEnabled = false;
            EasyTouch.On_TouchStart -= EasyTouchOnTouchStart;
            EasyTouch.On_TouchUp -= EasyTouchOnTouchUp;
            EasyTouch.On_Swipe -= EasyTouchOnSwipe;
        }

        /// <summary>
        /// Feeds mouse input through the same handlers as touch, as finger 0, so the editor and
        /// desktop can draw, while touch is enabled (from StartDrawing to StopDrawing). A phone's
        /// touches come through EasyTouch, and the mouse Unity makes of them is not fed again, so
        /// one drag is one drawing.
        /// </summary>
        void Update()
        {
            if (Application.isMobilePlatform || !touchEnabled) return;
            if (Input.GetMouseButtonDown(0))
            {
                Gesture gesture = new Gesture();
                gesture.position = Input.mousePosition;
                gesture.fingerIndex = 0;
                EasyTouchOnTouchStart(gesture);
            }
            if (Input.GetMouseButton(0))
            {
                Gesture gesture = new Gesture();
                gesture.position = Input.mousePosition;
                gesture.fingerIndex = 0;
                EasyTouchOnSwipe(gesture);
            }
            if (Input.GetMouseButtonUp(0))
            {
                Gesture gesture = new Gesture();
                gesture.position = Input.mousePosition;
                gesture.fingerIndex = 0;
                EasyTouchOnTouchUp(gesture);
            }
        }

        /// <summary>
        /// Ignores the touch if a drawing is already in progress or the touch is off-screen, and
        /// rejects it if its projection onto the plane lies outside the bounds on x or y; otherwise
        /// it clears the previous drawing and starts a new one.
        /// </summary>
        public virtual void EasyTouchOnTouchStart(Gesture gesture)
        {

            if (swipeDown
            || gesture.position.x < 0 || gesture.position.x >= Screen.width
            || gesture.position.y < 0 || gesture.position.y >= Screen.height)
            {
                return;
            }

            drawingBounds = planeCollider.bounds;
            virtualPlane = new Plane(planeCollider.transform.up, planeCollider.transform.position);

            ray = camera.ScreenPointToRay(new Vector3(gesture.position.x, gesture.position.y, 0));
            virtualPlane.Raycast(ray, out enter);
            mousePos = ray.GetPoint(enter);
            targetPos = mousePos;

            // Only x and y are compared, so the bounds act as a rectangle whatever the depth of
            // the point.
            if (targetPos.x < drawingBounds.min.x || targetPos.x > drawingBounds.max.x
            || targetPos.y < drawingBounds.min.y || targetPos.y > drawingBounds.max.y)
            {
                return;
            }

            lineRenderer.gameObject.SetActive(false);
            meshAlongSpline.DestroyObjects(0);
            fingerShift = new Vector2Int((int)(Screen.height * fingerShiftScreenRatio.x), (int)(Screen.height * fingerShiftScreenRatio.y));
            swipeDown = true;
            totalSegmentLength = 0f;
            pointList = new List<Vector3>();
            normalList = new List<Vector3>();

            // The first point comes from a physics raycast at Input.mousePosition plus
            // fingerShift, not at gesture.position; if that raycast misses, the list stays empty
            // and the first accepted swipe stores its clamped plane point instead.
            raycastPoint = GetRaycastPoint(planeLayer);
            if (raycastPoint != null)
            {
                pointList.Add((Vector3)raycastPoint);
                lastPoint = (Vector3)raycastPoint;
                normalList.Add(currentNormalPoint);
            }

            spline.gameObject.SetActive(false);
            startPosition =
                camera.ScreenToWorldPoint(
                    new Vector3(gesture.position.x, gesture.position.y,
                        Mathf.Abs(camera.transform.position.z - transform.position.z)));
            startPosition.z = 0f;
            swipePosLerp = new Vector2(startPosition.x, startPosition.y);
            fingerIndex = gesture.fingerIndex;
        }

        public virtual void EasyTouchOnTouchUp(Gesture gesture)
        {
            // Only returns early when a different finger lifts while more than one touch is down;
            // with a single touch, any finger index ends the drawing.
            if (fingerIndex != gesture.fingerIndex && gesture.touchCount > 1) return;
            {
                // At least two points are needed for a spline; if the swipe handler already ended
                // the drawing, swipeDown is false and nothing is built here.
                if (swipeDown && pointList.Count > 1)
                {
                    UpdateSpline(pointList, normalList);
                    stopDrawingEvent.Raise();
                    IMenuManager.DOCongrats(PerfectMessages.GetPerfectMessage());
                }
                
                drawCountForLevel++;
                swipeDown = false;
            }
        }

        /// <summary>
        /// Does the same reset as EraseSpline, but raises stopDrawingEvent and leaves the rig's
        /// spline object as it is.
        /// </summary>
        public void DiscardDrawing()
        {
              
            if (lineRenderer)
            {
                lineRenderer.gameObject.SetActive(false);
            }

            swipeDown = false;
            totalSegmentLength = 0f;
            pointList = new List<Vector3>();
            normalList = new List<Vector3>();
            if (meshAlongSpline != null)
            {
                meshAlongSpline.DestroyObjects(0);
            }

            stopDrawingEvent.Raise();
        }

        public virtual void EasyTouchOnSwipe(Gesture gesture)
        {
            if (!swipeDown
            || ((fingerIndex != gesture.fingerIndex && gesture.touchCount > 1)
            || (gesture.position.x < 0 || gesture.position.x >= Screen.width
            || gesture.position.y < 0 || gesture.position.y >= Screen.height)))
            {
                return;
            }

            // This hit is used only to end the drawing and to refresh currentNormalPoint; a miss
            // leaves the previous normal in place for the next stored point.
            raycastPoint = GetRaycastPoint(planeLayer);
            if (raycastPoint == null && resetDrawingOutsideBounds)
            {
                swipeDown = false;
            }

            if (swipeDown)
            {
                drawingBounds = planeCollider.bounds;
                virtualPlane = new Plane(planeCollider.transform.up, planeCollider.transform.position);

                ray = camera.ScreenPointToRay(new Vector3(gesture.position.x, gesture.position.y, 0));
                virtualPlane.Raycast(ray, out enter);
                mousePos = ray.GetPoint(enter);
                targetPos = mousePos;

                // Unlike touch start, which rejects an out-of-bounds point, a drag is clamped onto
                // the bounds edge on x and y.
                if (targetPos.x < drawingBounds.min.x)
                {
                    targetPos.x = drawingBounds.min.x;
                }
                else if (targetPos.x > drawingBounds.max.x)
                {
                    targetPos.x = drawingBounds.max.x;
                }

                if (targetPos.y < drawingBounds.min.y)
                {
                    targetPos.y = drawingBounds.min.y;
                }
                else if (targetPos.y > drawingBounds.max.y)
                {
                    targetPos.y = drawingBounds.max.y;
                }
                if (pointList.Count > 0)
                {
                    // The step is measured from lastPoint, which can be ahead of the last stored
                    // point once the ink branch has started advancing it without storing.
                    diffPoints = targetPos - lastPoint;
                    segmentLength = diffPoints.magnitude;
                    if (segmentLength >= minLineLength)
                    {
                        totalSegmentLength += segmentLength;
                        // Example: maxLineLength 4, total 3.7 and a step of 0.5 give 4.2, so the
                        // total goes back to 3.7 and a last point is placed 0.3 along the step's
                        // direction from the last stored point, ending the drawing.
                        if (totalSegmentLength > maxLineLength)
                        {
                            totalSegmentLength -= segmentLength;
                            lastPoint = pointList[pointList.Count - 1] + diffPoints.normalized * (maxLineLength - totalSegmentLength);
                            pointList.Add(lastPoint);
                            normalList.Add(currentNormalPoint);
                            swipeDown = false;
                        }
                        // ink calculation logic
                        else if (DrawClimber.ABTestHandler.instance.INCREMENTALINK && totalSegmentLength > maxFullLineLength)
                        {
                            lastPoint = targetPos;
                            drawingPointWithoutInkEvent.Raise(targetPos);
                        }
                        else
                        {
                            lastPoint = targetPos;
                            pointList.Add(targetPos);
                            normalList.Add(currentNormalPoint);
                        }

                        // Fires on each accepted step while the list holds exactly two points, the
                        // first moment a segment exists.
                        if (pointList.Count == 2) 
                        {
                            startDrawingEvent.Raise();
                        }
                        drawingEvent.Raise();
                    }
                }
                else
                {
                    // Reached only when the touch-start raycast missed, so the clamped plane point
                    // becomes the first point.
                    totalSegmentLength = 0f;
                    pointList.Add(targetPos);
                    normalList.Add(currentNormalPoint);
                }
                if (pointList.Count > 1)
                {
                    UpdateLineRenderer(pointList.ToArray());
                }
            }


            {
                // swipeDown was true on entry, so being false here means this call ended the
                // drawing, either at the cap or by leaving the layer, and the spline is built now
                // instead of at touch-up.
                if (pointList.Count > 1 && !swipeDown)
                {
                    stopDrawingEvent.Raise();
                    UpdateSpline(pointList, normalList);
                }
                else if (updateMeshEveryNFrame > 0
                        && swipeDown && Time.frameCount % updateMeshEveryNFrame == 0
                        && pointList.Count > 1)
                {
                    stopDrawingEvent.Raise();
                    UpdateSpline(pointList, normalList);
                }
            }
        }

        [HideInInspector]
        public bool swipeDown;
        private Vector3 startPosition;
        private Vector3? raycastPoint = null;
        private int fingerIndex;
        private Vector2 joystickPos = new Vector2();
        private Vector2 dif = new Vector2();
        private Vector2 difNorm = new Vector2();
        private float thumbDist;
        private float speed;
        private Vector2 joystickPosLerp = new Vector2();
        private Vector2 dragPosLerp = new Vector2();
        private Vector2 swipePosLerp = new Vector2();
        private float joystickSize;
        private float dragSize;
        private float deadSize;
        private float segmentLength;
        [HideInInspector]
        public float totalSegmentLength;
        private Vector3 diffPoints;
        private Vector3 lastPoint;
        private float realLineLength;

        private Vector3 mousePos;
        private Vector3 targetPos;
        private float enter;
        private Ray ray;
        private RaycastHit hit;
        private Vector2 screenSize;
        /// <summary>
        /// Normal of the latest physics hit, copied into normalList beside each stored point.
        /// </summary>
        private Vector3 currentNormalPoint;
        private SplineNode node;

        /// <summary>
        /// Returns null when the mouse is off-screen or nothing usable is hit. With
        /// stopDrawingOnOtherLayer set, the nearest hit on any layer must be on the given layer, so
        /// objects in front of the plane block drawing; otherwise a mask such as 1 &lt;&lt; 8 = 256
        /// makes all other layers be ignored. When pos is given, the ray runs from the camera
        /// through that world point instead.
        /// </summary>
        private Vector3? GetRaycastPoint(int layer, Vector3? pos = null)
        {
            if (Input.mousePosition.x < 0 || Input.mousePosition.x >= Screen.width
            || Input.mousePosition.y < 0 || Input.mousePosition.y >= Screen.height)
            {
                return null;
            }
            var cameraRay = camera.ScreenPointToRay(Input.mousePosition +
                                          new Vector3(fingerShift.x, fingerShift.y, 0));
            if (pos != null)
            {
                cameraRay = new Ray(camera.transform.position, (Vector3)pos - camera.transform.position);
            }
            if (stopDrawingOnOtherLayer)
            {
                if (Physics.Raycast(cameraRay, out hit, Mathf.Infinity))
                {
                    if (hit.transform.gameObject.layer == layer)
                    {
                        currentNormalPoint = hit.normal;
                        return hit.point;
                    }
                }

            }
            else if (Physics.Raycast(cameraRay, out hit, Mathf.Infinity, 1 << layer))
            {
                currentNormalPoint = hit.normal;
                return hit.point;
            }

            return null;
        }

        /// <summary>
        /// Each point is lifted along its own normal, for example (1,2,0) with normal (0,0,-1) and
        /// shift 0.1 becomes (1,2,-0.1), so the preview line sits above the surface instead of
        /// inside it.
        /// </summary>
        private void UpdateLineRenderer(Vector3[] points)
        {
            var linePoints = new Vector3[points.Length];
            for (var i = 0; i < points.Length; ++i)
            {
                linePoints[i] = points[i] + normalList[i] * lineNormalShift;
            }

            lineRenderer.gameObject.SetActive(true);
            lineRenderer.positionCount = linePoints.Length;
            lineRenderer.SetPositions(linePoints);
        }

        /// <summary>
        /// Resetting the rig spline first also matters for duplicates, since BuildSpline copies its
        /// localPosition onto each new one.
        /// </summary>
        public virtual void ResetSplineTransform()
        {
            spline.transform.localPosition = Vector3.zero;
            spline.transform.localRotation = Quaternion.identity;
            spline.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Optionally keeps a copy of the preview line with its positions, stops there if extrusion
        /// is off, and otherwise builds the spline, parents it and raises meshCreatedEvent before
        /// invoking the callback.
        /// </summary>
        private void UpdateSpline(List<Vector3> wayPoints, List<Vector3> normals)
        {
            if (duplicateLineRenderer)
            {
                var newLineRender = Instantiate(lineRenderer.gameObject, transform).GetComponent<LineRenderer>();
                newLineRender.transform.localPosition = spline.transform.localPosition;
                if (parentForSpline != null)
                {
                    newLineRender.transform.SetParent(parentForSpline);
                }
                newLineRender.positionCount = lineRenderer.positionCount;
                var points = new Vector3[lineRenderer.positionCount];
                lineRenderer.GetPositions(points);
                newLineRender.SetPositions(points);
                lineRenderers.Add(newLineRender);
            }

            if (!makeExtrusion)
            {
                return;
            }

            ResetSplineTransform();
            if (updateMeshEveryNFrame <= 0)
            {
                lineRenderer.gameObject.SetActive(false);
            }

            var splineToUse = BuildSpline(wayPoints);
            if (duplicateLineRenderer)
            {
                // The new spline hangs under the line copy added above, so the two can be moved or
                // removed together.
                splineToUse.transform.SetParent(lineRenderers[lineRenderers.Count - 1].transform);
                meshCreatedEvent.Raise();
                MeshCreatedCallback?.Invoke(splineToUse);
            }
            else
            {
                if (parentForSpline != null)
                {
                    // The parent is moved to the spline's world position first; SetParent keeps
                    // world placement by default, so the spline ends up at the parent's origin
                    // without moving.
                    parentForSpline.transform.position = (splineToUse.transform.position);
                    splineToUse.transform.SetParent(parentForSpline);
                    meshCreatedEvent.Raise();
                    MeshCreatedCallback?.Invoke(splineToUse);
                }
                else
                {
                    meshCreatedEvent.Raise();
                    MeshCreatedCallback?.Invoke(splineToUse);
                }
            }
        }

        /// <summary>
        /// The spline of a line: its points, in the world as pointList holds them, made into nodes
        /// of a spline of the pool (or the rig's own one) with its mesh, without raising anything.
        /// The opponent's stored drawings take this way too.
        /// </summary>
        public Spline BuildSpline(List<Vector3> wayPoints)
        {
            var splineToUse = spline;
            var meshAlongSplineToUse = meshAlongSpline;
            if (duplicateSpline)
            {
                // Spline objects come from the pool during play, while outside play mode a prefab
                // is instantiated under this object.
                var newSpline = Application.isPlaying
                    ? AAPoolManager.instance.GetNewSpline(transform)
                    : Instantiate(splinePrefab, transform)
                    ;
                newSpline.transform.localPosition = spline.transform.localPosition;
                splineToUse = newSpline;
                meshAlongSplineToUse = newSpline.gameObject.GetComponent<MeshAlongSplineV2>();
                meshAlongSplineToUse.scale = meshScale;
            }
            meshAlongSplineToUse.castShadows = castShadows;
            meshAlongSplineToUse.receiveShadows = receiveShadows;
            var nodesCount = wayPoints.Count;
            // This edits the list passed in, which is pointList when it comes from UpdateSpline.
            // Example: ends (0,0,0) and (1,0,0) with a shift of 0.5 give a new first point of
            // (1,0,0) + (-1,0,0) × 1.5 = (-0.5,0,0).
            if (tipShiftExtrusion != 0 && wayPoints.Count > 3)
            {
                var diffPoints = wayPoints[0] - wayPoints[1];
                var magnitude = diffPoints.magnitude;
                // Guards the division below; for coincident points the difference is zero, so the
                // end point lands on its neighbour.
                if (magnitude == 0)
                {
                    magnitude = 0.00001f;
                }

                wayPoints[0] = wayPoints[1] + diffPoints / magnitude * (magnitude + tipShiftExtrusion);
                diffPoints = wayPoints[wayPoints.Count - 1] - wayPoints[wayPoints.Count - 2];
                magnitude = diffPoints.magnitude;
                if (magnitude == 0)
                {
                    magnitude = 0.00001f;
                }

                wayPoints[wayPoints.Count - 1] = wayPoints[wayPoints.Count - 2] + diffPoints / magnitude * (magnitude + tipShiftExtrusion);
            }

            while (splineToUse.nodes.Count < nodesCount)
            {
                splineToUse.AddNode(new SplineNode(Vector3.zero,Vector3.zero));
            }
            // Trims extra nodes but always leaves at least two.
            while (splineToUse.nodes.Count > nodesCount && splineToUse.nodes.Count > 2)
            {
                splineToUse.RemoveNode(splineToUse.nodes.Last());
            }
            
            splineToUse.transform.localRotation = Quaternion.Euler(-90f, 0, 0);
            for (var i = 0; i < wayPoints.Count; ++i)
            {
                node = splineToUse.nodes[i];
                Vector3 worldPosition = wayPoints[i];
                Vector3 localPosition = transform.InverseTransformPoint(worldPosition);
                // Swaps local y and z to suit the -90° turn about x set above, and adds
                // meshNormalShift along the spline's local y.
                node.Position = new Vector3(localPosition.x, localPosition.z + meshNormalShift, localPosition.y);
                node.Up = Vector3.up;
            }

            splineToUse.gameObject.GetComponent<SplineSmoother>().SmoothAll();
            
            if (armUpgradePack != null)
            {
                meshAlongSplineToUse.UpdateSkin(armUpgradePack.GetCurrent());
            }

            // Smoothing and the skin are applied before FastInit so the mesh is built from the
            // final nodes.
            meshAlongSplineToUse.FastInit();
            return splineToUse;
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            if (planeCollider != null && drawingPlane != null)
            {
                Gizmos.DrawWireCube(planeCollider.bounds.center, planeCollider.bounds.size);
            }
        }

        /// <summary>
        /// Reports the level and its drawing count to the analytics event; the count is not reset
        /// here.
        /// </summary>
        public void OnLevelCompleted(int level, bool success, int score)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object> {
            { "Level",level},{"Count",drawCountForLevel}
            };
            CyveBex.TrackCustomEvent("Draw_Count", parameters);
        }
    }
}
