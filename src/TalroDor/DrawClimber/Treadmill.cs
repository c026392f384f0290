/*
 * Lays a chain of prefab instances along a BezierCurve and, when animated, moves them along it
 * like a conveyor belt. UpdateMeshPrefab measures the curve and each prefab to decide which prefab
 * goes in each slot and how far apart slot centers are. Build then instantiates one part per
 * extracted curve point, hands each TreadmillPart its neighboring control points, and applies
 * shadows, colliders, rotation and the show/hide pattern. DoUpdate is not a Unity message, so
 * something else must call it; each call advances a shared curve parameter by one fixed step and
 * moves every part along its own segment. When animating, one part is held out of the list as a
 * spare and also serves as scratch storage when the end part is recycled to the other end.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using TalroDor.SymmetryDrawing;

namespace TalroDor.DrawClimber
{
	public class Treadmill : MonoBehaviour
	{

		/// <summary>
		/// Chooses the sequence GetPrefabIndex yields: ORDER cycles, YOYO bounces, RANDOM draws,
		/// and STARTEND uses prefab 0 first, prefab 1 in between and the last prefab for the final
		/// slot.
		/// </summary>
		public Internal.Spline.PREFAB_MODE prefabMode;

		public List<GameObject> meshPrefab;

		/// <summary>
		/// Scale for each prefab: scale times the prefab's own localScale, per axis.
		/// UpdateMeshPrefab rebuilds it, and it is indexed through prefabIndex.
		/// </summary>
		[HideInInspector]
		public List<Vector3> prefabScaleList;

		/// <summary>
		/// When set, the first Renderer under it supplies the bounds used as every prefab's length,
		/// in place of each prefab's own renderer.
		/// </summary>
		public GameObject UseThisRendererBounds;
		List<Vector3> rendererBoundList = new List<Vector3>();
		public Vector3 rotation = Vector3.zero;
		public Vector3 scale = Vector3.one;

		/// <summary>
		/// Gap added to each prefab's measured width before the lossyScale multiply. A negative
		/// value also replaces the first slot's starting offset with its absolute value.
		/// </summary>
		public float spawnDist = 1f;
		/// <summary>
		/// The sign chooses the direction. At zero or above, catmullPos rises from 0; below zero it
		/// falls from 1. The magnitude is the catmullPos change per second of fixed time.
		/// </summary>
		public float AnimationSpeed = 1.0f;

		public BezierCurve bezierCurve;


		public bool doStretch;
		public bool doRotate;
		public bool doAnimation;


		/// <summary>
		/// Factor the end parts blend toward as they enter or leave; the parts in between keep
		/// their plain prefab scale.
		/// </summary>
		public Vector3 scaleAtStartEnd = Vector3.one;

		/// <summary>
		/// Fraction of one catmullPos cycle over which an end part scales. With 0.5, the front part
		/// reaches full size once catmullPos passes 0.5.
		/// </summary>
		public float scaleTimeRatio = 1.0f;
		public float velocityDuration = 0.5f;
		public float velocityRatio;
		public bool showUnusedPartAtStart;
		public bool showUnusedPartAtEnd;
		/// <summary>
		/// Visibility pattern separated by commas or periods. An entry of exactly "1" makes a part
		/// active and anything else makes it inactive; the pattern repeats along the parts.
		/// </summary>
		public string hideObjectList = "1,1,1,1";


		/// <summary>
		/// Non-trigger colliders are moved to the highest layer set in this mask (see ToLayer). A
		/// value of zero leaves their layers untouched.
		/// </summary>
		public LayerMask layerForColliders;
		public PhysicMaterial physicMaterialForColliders;
		public bool castShadows;
		public bool receiveShadows = true;

		/// <summary>
		/// When set, Start builds only if a Level above this object also has a Player somewhere
		/// beneath it.
		/// </summary>
		public bool onPlayerLevelOnly;
		bool isPlayer;

		public bool doWaveAnimation;
		/// <summary>
		/// Distance offset added to each part's arc distance before the wave phase is computed,
		/// which shifts the wave along the curve.
		/// </summary>
		public float wavePos;
		/// <summary>
		/// Fraction of the curve length at each end over which the wave amplitude ramps between
		/// zero and full.
		/// </summary>
		public float waveSmoothRatio;
		float waveSmoothLength;
		public float waveAmplitude = 1f;
		/// <summary>
		/// Degrees of wave phase per unit of arc distance, divided by lossyScale.x. Larger values
		/// give shorter waves.
		/// </summary>
		public float waveLength = 1f;
		public float waveSpeed = 1f;
		float waveLengthRatio = 1f;
		List<Vector3> newWavePos;
		/// <summary>
		/// A value of -1 means not started. DoUpdate then stores the level time once, so that
		/// elapsed wave time starts at zero; UpdateMeshPrefab resets it to -1.
		/// </summary>
		float waveTimer;
		bool[] hideObjectArray;
		/// <summary>
		/// Position in hideObjectArray for the next part to be shown or hidden. It keeps advancing
		/// across Build and DoUpdate, so recycled parts continue the same pattern.
		/// </summary>
		int hideObjectIndex;

		/// <summary>
		/// Parts in slot order along the curve, with index 0 at the first curve point. DoUpdate
		/// rotates objects through this list whenever catmullPos wraps.
		/// </summary>
		List<TreadmillPart> treadmillPartsList;
		Vector3 tmpPoint;
		Vector3 side1, side2, Perpendicular;
		List<int> prefabIndex;
		List<float> lengths;
		/// <summary>
		/// Center-to-center distance from the previous slot, with 0 for the first slot, so a
		/// running sum gives a slot's arc position.
		/// </summary>
		List<float> spawnLengths;

		Renderer renderer;

		float splineLength;
		float currentLength;

		Vector3 orientation;
		bool yoyoDirect;
		bool built;

		List<Vector3> rotationList;

		GameObject prefabInstance;

		/// <summary>
		/// When animating, this is the spare part that Build removes from the list. DoUpdate also
		/// uses it as temporary CopyPart storage while rotating the list.
		/// </summary>
		TreadmillPart treadmillPartTMP1;
		TreadmillPart treadmillPartTMP2;

		Vector3? v0;
		Vector3? v3;
		Vector3 v1;
		Vector3 v2;

		/// <summary>
		/// Segment parameter shared by every part's GetCurvePosition and GetTangent. Crossing 1 or
		/// 0 triggers the list rotation in DoUpdate.
		/// </summary>
		float catmullPos;
		bool isStarted;
		Vector3 tangent;
		Vector3[] tangents;
		Vector3 perpendicular;
		int partID;

		//hardware optimizations
		private Collider[] tmpColliders;
		private Renderer[] tmpRenderers;

		//poolmanagement
		TreadmillTrigger treadmillTrigger;
		/// <summary>
		/// Running arc distance of the current part, summed from spawnLengths while building or
		/// while computing the wave.
		/// </summary>
		float spawnLength;
		Vector3 prefabRot;

		public void Start()
		{
			// isPlayer stays false when no Level is found, so with onPlayerLevelOnly set nothing
			// is built in that case.
			if (onPlayerLevelOnly)
			{
				Level level = GetComponentInParent<Level>();

				if (level)
				{
					if (level.gameObject.GetComponentInChildren<Player>())
						isPlayer = true;
					else
					{
						isPlayer = false;
					}
				}
			}

			if (Application.isPlaying)
			{
				if (onPlayerLevelOnly == false || (onPlayerLevelOnly == true && isPlayer == true))
				{
					Build();

					// Starting at 1 for negative speed lets catmullPos fall toward 0 and wrap
					// downward.
					if (AnimationSpeed >= 0)
						catmullPos = 0f;
					else
						catmullPos = 1;

					if (doAnimation || doWaveAnimation)
						isStarted = true;
				}
			}
		}


		/// <summary>
		/// Performs one fixed step. It moves catmullPos, recycles a part when catmullPos wraps, and
		/// scales the two end parts. It then places every active part, optionally rotating it and
		/// adding a perpendicular wave offset. Because it advances by Time.fixedDeltaTime, each
		/// call counts as one physics step.
		/// </summary>
		public void DoUpdate()
		{

			if (isStarted == false || (doAnimation == false && doWaveAnimation == false))
				return;

			// This also covers a Build that stopped early with fewer than two curve points.
			if (treadmillPartsList.Count == 0)
				return;


			if (doAnimation)
			{
				catmullPos = catmullPos + Time.fixedDeltaTime * AnimationSpeed;

				// On a forward wrap, the last object moves to index 0 and every other object
				// shifts one index later. The CopyPart chain runs from low to high, so each index
				// reads its right neighbor before that neighbor is overwritten. The last part's
				// copy is parked in treadmillPartTMP1 so the final index can take it after the
				// chain.
				if (catmullPos > 1)
				{
					partID = treadmillPartsList.Count - 1;

					catmullPos = Mathf.Repeat(catmullPos, 1f);

					treadmillPartTMP1.CopyPart(treadmillPartsList[partID]);

					treadmillPartTMP2 = treadmillPartsList[partID];

					treadmillPartsList.RemoveAt(partID);
					treadmillPartsList.Insert(0, treadmillPartTMP2);


					// Writing rigidbody.position teleports the body, so each shifted object jumps
					// to its new startPos instead of sweeping across the curve.
					for (int i = 0; i < partID; i++)
					{
						treadmillPartsList[i].CopyPart(treadmillPartsList[i + 1]);

						if (treadmillPartsList[i].isRigidbody)
						{
							treadmillPartsList[i].rigidbody.position = treadmillPartsList[i].startPos;
						}
						else
							treadmillPartsList[i].transform.position = treadmillPartsList[i].startPos;
					}

					treadmillPartsList[partID].CopyPart(treadmillPartTMP1);

					if (treadmillPartsList[partID].isRigidbody)
					{
						treadmillPartsList[partID].rigidbody.position = treadmillPartsList[partID].startPos;
					}
					else
						treadmillPartsList[partID].transform.position = treadmillPartsList[partID].startPos;

					// Only the newly arrived front object takes the next pattern entry; the
					// shifted objects keep their active state.
					prefabInstance = treadmillPartsList[0].gameObject;

					if (hideObjectArray[hideObjectIndex] == false)
					{
						prefabInstance.SetActive(false);
					}
					else
					{
						prefabInstance.gameObject.SetActive(true);
					}

					hideObjectIndex++;
					if (hideObjectIndex > hideObjectArray.Length - 1)
					{
						hideObjectIndex = 0;
					}

				}
				else if (catmullPos < 0)
				{
					catmullPos = Mathf.Repeat(catmullPos, 1f);

					//move the used element to the first position

					treadmillPartTMP1.CopyPart(treadmillPartsList[0]);

					treadmillPartTMP2 = treadmillPartsList[0];

					treadmillPartsList.RemoveAt(0);
					treadmillPartsList.Add(treadmillPartTMP2);


					for (int i = treadmillPartsList.Count - 1; i > 0; i--)
					{
						treadmillPartsList[i].CopyPart(treadmillPartsList[i - 1]);

						if (treadmillPartsList[i].isRigidbody)
						{
							treadmillPartsList[i].rigidbody.position = treadmillPartsList[i].endPos;
						}
						else
							treadmillPartsList[i].transform.position = treadmillPartsList[i].endPos;
					}

					treadmillPartsList[0].CopyPart(treadmillPartTMP1);

					if (treadmillPartsList[0].isRigidbody)
					{
						treadmillPartsList[0].rigidbody.position = treadmillPartsList[0].endPos;
					}
					else
						treadmillPartsList[0].transform.position = treadmillPartsList[0].endPos;

					prefabInstance = treadmillPartsList[treadmillPartsList.Count - 1].gameObject;

					if (hideObjectArray[hideObjectIndex] == false)
					{
						prefabInstance.SetActive(false);
					}
					else
					{
						prefabInstance.gameObject.SetActive(true);
					}

					hideObjectIndex++;
					if (hideObjectIndex > hideObjectArray.Length - 1)
					{
						hideObjectIndex = 0;
					}
				}


				// The front part grows as it enters. Its factor is lerp(one, scaleAtStartEnd, 1 -
				// clamp01(catmullPos / scaleTimeRatio)), multiplied by prefabScale per axis. With
				// scaleTimeRatio 0.5, catmullPos 0 gives scaleAtStartEnd, 0.25 gives the midpoint,
				// and 0.5 or more gives Vector3.one.
				if (treadmillPartsList[0].gameObject.activeSelf)
				{
					if (treadmillPartsList[0].isRigidbody)
					{
						treadmillPartsList[0].rigidbody.transform.localScale = Vector3.Scale(treadmillPartsList[0].prefabScale, (Vector3Map01(1f - Mathf.Clamp01((catmullPos) / scaleTimeRatio), Vector3.one, scaleAtStartEnd)));
					}
					else
						treadmillPartsList[0].transform.localScale = Vector3.Scale(treadmillPartsList[0].prefabScale, (Vector3Map01(1f - Mathf.Clamp01((catmullPos) / scaleTimeRatio), Vector3.one, scaleAtStartEnd)));
				}

				// The last part uses 1 - catmullPos, so it reaches scaleAtStartEnd as catmullPos
				// nears 1, just before it is recycled.
				if (treadmillPartsList[treadmillPartsList.Count - 1].gameObject.activeSelf)
				{
					if (treadmillPartsList[treadmillPartsList.Count - 1].isRigidbody)
					{
						treadmillPartsList[treadmillPartsList.Count - 1].rigidbody.transform.localScale = Vector3.Scale(treadmillPartsList[treadmillPartsList.Count - 1].prefabScale, (Vector3Map01(1f - Mathf.Clamp01((1f - catmullPos) / scaleTimeRatio), Vector3.one, scaleAtStartEnd)));
					}
					else
						treadmillPartsList[treadmillPartsList.Count - 1].transform.localScale = Vector3.Scale(treadmillPartsList[treadmillPartsList.Count - 1].prefabScale, (Vector3Map01(1f - Mathf.Clamp01((1f - catmullPos) / scaleTimeRatio), Vector3.one, scaleAtStartEnd)));
				}

			}

			// One offset per part, in treadmillPartsList order; the list is reallocated on every
			// call.
			newWavePos = new List<Vector3>();
			// build wave
			if (doWaveAnimation)
			{
				tangents = new Vector3[treadmillPartsList.Count];

				if (waveTimer < 0)
				{
					waveTimer = Time.timeSinceLevelLoad;
				}

				float _spawnLength = 0;

				spawnLength = 0;

				for (int i = 0; i < treadmillPartsList.Count; i++)
				{
					// _spawnLength is the sum of the earlier spawnLengths plus this part's own
					// entry. While animating, only a catmullPos fraction of its own entry is
					// added.
					if (!doAnimation)
					{
						_spawnLength = spawnLength + spawnLengths[i];
					}
					else
						_spawnLength = spawnLength + spawnLengths[i] * catmullPos;

					tangents[i] = treadmillPartsList[i].GetTangent(catmullPos).normalized;
					// Rotating the tangent by -90 degrees about Z gives (y, -x), so the wave
					// offset always lies in the XY plane.
					perpendicular = new Vector3(tangents[i].y, -tangents[i].x, 0f);

					// The first test compares against splineLength * waveSmoothRatio, which equals
					// waveSmoothLength. Each end ramps with a quarter sine. With splineLength 10
					// and waveSmoothRatio 0.2, waveSmoothLength is 2; distance 1 gives sin(pi/4) ≈
					// 0.71, and distance 9 gives 1 - (9 - 8) / 2 = 0.5, which is again ≈ 0.71.
					if (_spawnLength < splineLength * waveSmoothRatio)
					{
						waveLengthRatio = Mathf.Sin((_spawnLength / waveSmoothLength) * Mathf.PI * .5f);
					}
					else
					if (_spawnLength > splineLength - waveSmoothLength)
					{
						waveLengthRatio = Mathf.Sin((1f - (_spawnLength - (splineLength - waveSmoothLength)) / waveSmoothLength) * Mathf.PI * .5f);

					}
					else
						waveLengthRatio = 1f;

					// The phase is in degrees: (wavePos + distance) * waveLength / lossyScale.x
					// plus elapsed time * waveSpeed, wrapped at 360 and converted to radians.
					// Amplitude is multiplied by lossyScale.x so the wave scales with the object.
					newWavePos.Add(perpendicular * (Mathf.Sin(((wavePos + _spawnLength) * waveLength / transform.lossyScale.x + (Time.timeSinceLevelLoad - waveTimer) * waveSpeed) % 360 * Mathf.Deg2Rad) * waveAmplitude * transform.lossyScale.x * waveLengthRatio));

					spawnLength = spawnLength + spawnLengths[i];
				}

				// Tangents were cached in the loop above, so this pass does not call GetTangent
				// again.
				if (doRotate)
				{
					for (int i = 0; i < treadmillPartsList.Count; i++)
					{
						if (treadmillPartsList[i].gameObject.activeSelf)
						{
							if (treadmillPartsList[i].isRigidbody)
							{
								// The rotation maps transform.up onto the tangent, then applies
								// the configured rotation with 90 degrees added on Z, then the
								// prefab's own rotation, then this object's rotation.
								treadmillPartsList[i].rigidbody.MoveRotation(Quaternion.FromToRotation(transform.up, tangents[i]) * Quaternion.Euler(rotation.x, rotation.y, rotation.z + 90) * treadmillPartsList[i].prefabRotation * transform.rotation);
							}
							else
								treadmillPartsList[i].transform.rotation = Quaternion.FromToRotation(transform.up, tangents[i]) * Quaternion.Euler(rotation.x, rotation.y, rotation.z + 90) * treadmillPartsList[i].prefabRotation * transform.rotation;
						}
					}
				}

				// move position
				for (int i = 0; i < treadmillPartsList.Count; i++)
				{
					// Parts hidden by the pattern are skipped, so their positions are not advanced
					// while inactive.
					if (treadmillPartsList[i].gameObject.activeSelf)
					{
						if (treadmillPartsList[i].isRigidbody)
						{
							// Rigidbody parts move through MovePosition and MoveRotation so the
							// physics engine sees the motion; other parts have their transform
							// written directly.
							treadmillPartsList[i].rigidbody.MovePosition(treadmillPartsList[i].GetCurvePosition(catmullPos) + newWavePos[i]);
						}
						else
							treadmillPartsList[i].transform.position = treadmillPartsList[i].GetCurvePosition(catmullPos) + newWavePos[i];
					}
				}
			}
			else
			{
				if (doRotate)
				{
					for (int i = 0; i < treadmillPartsList.Count; i++)
					{
						if (treadmillPartsList[i].gameObject.activeSelf)
						{
							tangent = treadmillPartsList[i].GetTangent(catmullPos).normalized;


							if (treadmillPartsList[i].isRigidbody)
							{
								treadmillPartsList[i].rigidbody.MoveRotation(Quaternion.FromToRotation(transform.up, tangent) *
								Quaternion.Euler(rotation.x, rotation.y, rotation.z + 90) *
								treadmillPartsList[i].prefabRotation * transform.rotation);
							}
							else

							{
								treadmillPartsList[i].transform.rotation = Quaternion.FromToRotation(transform.up, tangent) *
								Quaternion.Euler(rotation.x, rotation.y, rotation.z + 90) *
								treadmillPartsList[i].prefabRotation * transform.rotation;
							}

						}
					}

				}
				// move position
				for (int i = 0; i < treadmillPartsList.Count; i++)
				{
					if (treadmillPartsList[i].gameObject.activeSelf)
					{
						if (treadmillPartsList[i].isRigidbody)
						{
							treadmillPartsList[i].rigidbody.MovePosition(treadmillPartsList[i].GetCurvePosition(catmullPos));


						}
						else

							treadmillPartsList[i].transform.position = treadmillPartsList[i].GetCurvePosition(catmullPos);
					}
				}
			}
		}

		/// <summary>
		/// Unclamped linear remap from [x1, x2] to [y1, y2], which requires x1 != x2. For example,
		/// Map(5, 0, 10, 100, 200) = 150.
		/// </summary>
		public static float Map(float x, float x1, float x2, float y1, float y2)
		{
			float m = (y2 - y1) / (x2 - x1);
			float c = y1 - m * x1; // point of interest: c is also equal to y2 - m * x2, though float math might lead to slightly different results.

			return m * x + c;
		}

		/// <summary>
		/// Unclamped lerp: x = 0 gives y1, x = 1 gives y2, and values outside that range
		/// extrapolate.
		/// </summary>
		public static float Map01(float x, float y1, float y2)
		{
			return (y2 - y1) * x + y1;
		}

		/// <summary>
		/// Per-axis form of Map01. DoUpdate clamps x before calling it.
		/// </summary>
		public static Vector3 Vector3Map01(float x, Vector3 a, Vector3 b)
		{
			return new Vector3((b.x - a.x) * x + a.x, (b.y - a.y) * x + a.y, (b.z - a.z) * x + a.z);

		}

		/// <summary>
		/// Stops DoUpdate and destroys the spawned parts together with this component.
		/// </summary>
		void OnDestroy()
		{
			isStarted = false;
			Clear();
		}

		/// <summary>
		/// Rebuilds from scratch. It destroys old parts, parses the visibility pattern, lays out
		/// slots via UpdateMeshPrefab, extracts one curve point per slot, and creates and
		/// configures a part at each point. In animation mode it then turns one end part into the
		/// spare.
		/// </summary>
		public void Build()
		{
			Clear();

			if (built)
				return;

			//Convert draw parameters to mesh parameters
			string[] splitArray = hideObjectList.Split(char.Parse(","));
			// A single comma-split item is retried with periods, so "1.0.1" also works. For
			// example, "1,0" gives [true, false], which alternates active and inactive parts.
			if (splitArray.Length == 1)
				splitArray = hideObjectList.Split(char.Parse("."));
			hideObjectArray = new bool[splitArray.Length];

			for (int i = 0; i < splitArray.Length; i++)
			{
				if (splitArray[i] == "1")
					hideObjectArray[i] = true;
				else
					hideObjectArray[i] = false;
			}

			hideObjectIndex = 0;
			built = true;


			treadmillPartsList = new List<TreadmillPart>();

			UpdateMeshPrefab();

			// A new list is passed, so CurveExtract receives its own copy of spawnLengths.
			List<Vector3> points = bezierCurve.CurveExtract(new List<float>(spawnLengths), doStretch); // A list of spline points

			// Fewer than two points leaves treadmillPartsList empty, which makes DoUpdate return
			// early.
			if (points.Count < 2)
				return;

			spawnLength = 0;

			for (int i = 0; i < points.Count; i++)
			{
				// Instantiate the meshprefab element and place it at the right position
				if (Application.isPlaying)
					prefabInstance = Instantiate(meshPrefab[prefabIndex[i]]);

				//set shadow options
				tmpRenderers = prefabInstance.GetComponentsInChildren<Renderer>(true);
				// Applies the shadow settings to every renderer under the instance, including
				// inactive ones.
				for (int j = 0; j < tmpRenderers.Length; j++)
				{
					if (castShadows)
					{
						tmpRenderers[j].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
					}
					else
						tmpRenderers[j].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

					tmpRenderers[j].receiveShadows = receiveShadows;
				}

				//setup colliders
				if (layerForColliders.value > 0 || physicMaterialForColliders != null)
				{
					// Trigger colliders keep their layer and material in both passes below.
					tmpColliders = prefabInstance.GetComponentsInChildren<Collider>(true);

					if (layerForColliders.value > 0)
					{
						for (int j = 0; j < tmpColliders.Length; j++)
						{
							if (tmpColliders[j].isTrigger == false)
							{
								tmpColliders[j].gameObject.layer = ToLayer(layerForColliders.value);
							}
						}
					}

					if (physicMaterialForColliders != null)
					{
						for (int j = 0; j < tmpColliders.Length; j++)
						{
							if (tmpColliders[j].isTrigger == false)
							{
								tmpColliders[j].sharedMaterial = physicMaterialForColliders;
							}
						}
					}
				}

				// The instance is placed at the extracted point with its slot's prefab scale;
				// rotation is applied further down.
				prefabInstance.transform.SetParent(this.transform);

				prefabInstance.transform.position = points[i];
				prefabInstance.transform.localScale = prefabScaleList[prefabIndex[i]];


				// These are the control points for the part's segment. Moving forward, the span
				// runs from this point to the next, with the point before and the one after next
				// as outer neighbors. In reverse, the span runs from the previous point to this
				// one. At the chain ends, missing points fall back to null or to points[i].
				if (AnimationSpeed < 0)
				{
					if (i - 2 > -1)
					{
						v0 = points[i - 2];
					}
					else
					{
						v0 = null;
					}

					if (i - 1 > -1)
					{
						v1 = points[i - 1];
					}
					else
					{
						v1 = points[i];
					}

					v2 = points[i];

					if (i + 1 < points.Count)
					{
						v3 = points[i + 1];

					}
					else
					{
						v3 = points[i];
					}

					treadmillPartTMP1 = prefabInstance.GetComponentInChildren<TreadmillPart>(true);
				}
				else
				{
					if (i - 1 > -1)
					{
						v0 = points[i - 1];
					}
					else
					{
						v0 = null;
					}

					v1 = points[i];

					if (i + 1 < points.Count)
					{
						v2 = points[i + 1];

					}
					else
					{
						v2 = points[i];
					}


					if (i + 2 < points.Count)
					{
						v3 = points[i + 2];

					}
					else
					{
						v3 = null;
					}

					treadmillPartTMP1 = prefabInstance.GetComponentInChildren<TreadmillPart>(true);
				}

				// Prefabs without a TreadmillPart get one added, so every instance can be driven.
				if (treadmillPartTMP1 == null)
				{
					treadmillPartTMP1 = prefabInstance.AddComponent<TreadmillPart>();
				}

				if (treadmillPartTMP1)
				{
					// Init receives this part's control points, the slot's scale and the prefab
					// asset's local rotation.
					treadmillPartTMP1.Init(this, velocityRatio, velocityDuration, v0, v1, v2, v3, prefabScaleList[prefabIndex[i]], meshPrefab[prefabIndex[i]].transform.localRotation);


					treadmillPartsList.Add(treadmillPartTMP1);
				}

				// The loop stops after the part at index 251, so at most 252 parts exist, and that
				// last part skips the rotation and wave placement below.
				if (i > 250)
					break;



				// points[i] is v1 in forward mode and v2 in reverse mode, so the tangent is taken
				// at 0 or 1 accordingly.
				if (doRotate)
				{
					if (AnimationSpeed < 0)
					{
						tangent = treadmillPartsList[i].GetTangent(1f).normalized;
					}
					else
						tangent = treadmillPartsList[i].GetTangent(0f).normalized;



					prefabInstance.transform.rotation = Quaternion.FromToRotation(transform.up, tangent) *
					Quaternion.Euler(rotation.x, rotation.y, rotation.z + 90) *
					treadmillPartsList[i].prefabRotation * transform.rotation;


					// The initial wave offset uses a linear ramp at the ends and zero elapsed
					// time, whereas DoUpdate ramps with a quarter sine.
					if (doWaveAnimation)
					{
						perpendicular = new Vector3(tangent.y, -tangent.x, 0f);

						if (spawnLength < splineLength * waveSmoothRatio)
						{
							waveLengthRatio = spawnLength / waveSmoothLength;
						}
						else
						if (spawnLength > splineLength - waveSmoothLength)
						{
							waveLengthRatio = 1f - (spawnLength - (splineLength - waveSmoothLength)) / waveSmoothLength;

						}
						else
							waveLengthRatio = 1f;

						prefabInstance.transform.position += perpendicular * (Mathf.Sin(((wavePos + spawnLength) * waveLength / transform.lossyScale.x + 0f * waveSpeed) % 360 * Mathf.Deg2Rad) * transform.lossyScale.x * waveAmplitude * waveLengthRatio);

					}

				}
				else
				{
					// Without doRotate, the tangent is ignored and there is no 90-degree Z offset.
					// Only the configured rotation, the prefab's local rotation and this object's
					// rotation apply.
					prefabInstance.transform.rotation = Quaternion.Euler(rotation.x, rotation.y, rotation.z) * meshPrefab[prefabIndex[i]].transform.localRotation * transform.rotation;

					if (doWaveAnimation)
					{
						tangent = treadmillPartsList[i].GetTangent(1f).normalized;
						perpendicular = new Vector3(tangent.y, -tangent.x, 0f);

						if (spawnLength < splineLength * waveSmoothRatio)
						{
							waveLengthRatio = spawnLength / waveSmoothLength;
						}
						else
						if (spawnLength > splineLength - waveSmoothLength)
						{
							waveLengthRatio = 1f - (spawnLength - (splineLength - waveSmoothLength)) / waveSmoothLength;

						}
						else
							waveLengthRatio = 1f;

						prefabInstance.transform.position += perpendicular * (Mathf.Sin(((wavePos + spawnLength) * waveLength / transform.lossyScale.x + 0f * waveSpeed) % 360 * Mathf.Deg2Rad) * transform.lossyScale.x * waveAmplitude * waveLengthRatio);

					}

				}

				// Advances the running arc distance used for the next part's wave offset.
				spawnLength = spawnLength + spawnLengths[i];
			}

			//build animation

			if (doAnimation && treadmillPartsList.Count > 0)
			{
				// move the resting element to the begining  

				if (AnimationSpeed < 0)
				{
					// In reverse, the first part becomes the spare. It is parked at the last point
					// if showUnusedPartAtStart is set, at the first point if showUnusedPartAtEnd
					// is set, or deactivated otherwise; start and end follow the direction of
					// travel.
					prefabInstance = treadmillPartsList[0].gameObject;

					treadmillPartTMP1 = treadmillPartsList[0];

					treadmillPartsList.RemoveAt(0);

					prefabInstance.SetActive(true);
					if (showUnusedPartAtStart)
					{
						prefabInstance.transform.position = points[points.Count - 1];
					}
					else
					if (showUnusedPartAtEnd)
					{
						prefabInstance.transform.position = points[0];
					}
					else
						prefabInstance.SetActive(false);


					// The pattern is applied from index 0 upward. Reverse motion recycles objects
					// into the end, so those recycled objects continue the same sequence.
					for (int i = 0; i < treadmillPartsList.Count; i++)
					{
						if (hideObjectArray[hideObjectIndex] == false)
						{
							treadmillPartsList[i].gameObject.SetActive(false);
						}
						else
						{
							treadmillPartsList[i].gameObject.SetActive(true);
						}

						hideObjectIndex++;
						if (hideObjectIndex > hideObjectArray.Length - 1)
						{
							hideObjectIndex = 0;
						}

					}


				}
				else
				{
					// Forward mirror of the case above: the last part becomes the spare.
					prefabInstance = treadmillPartsList[treadmillPartsList.Count - 1].gameObject;

					treadmillPartTMP1 = treadmillPartsList[treadmillPartsList.Count - 1];

					treadmillPartsList.RemoveAt(treadmillPartsList.Count - 1);

					prefabInstance.SetActive(true);
					if (showUnusedPartAtStart)
					{
						prefabInstance.transform.position = points[0];
					}
					else
					if (showUnusedPartAtEnd)
					{
						prefabInstance.transform.position = points[points.Count - 1];
					}
					else
						prefabInstance.SetActive(false);

					// The pattern runs from the last index down to 0, so the next entry goes to
					// the object DoUpdate recycles into index 0 and the sequence continues without
					// a break.
					for (int i = treadmillPartsList.Count - 1; i > -1; i--)
					{
						if (hideObjectArray[hideObjectIndex] == false)
						{
							treadmillPartsList[i].gameObject.SetActive(false);
						}
						else
						{
							treadmillPartsList[i].gameObject.SetActive(true);
						}

						hideObjectIndex++;
						if (hideObjectIndex > hideObjectArray.Length - 1)
						{
							hideObjectIndex = 0;
						}

					}

				}
			}
			else
			if (doAnimation == false)
			{
				// Static strip: the pattern is applied once, in curve order.
				if (treadmillPartsList.Count > 0)
				{
					//mask drawing

					for (int i = 0; i < treadmillPartsList.Count; i++)
					{
						if (hideObjectArray[hideObjectIndex] == false)
						{
							treadmillPartsList[i].gameObject.SetActive(false);
						}
						else
						{
							treadmillPartsList[i].gameObject.SetActive(true);
						}

						hideObjectIndex++;
						if (hideObjectIndex > hideObjectArray.Length - 1)
						{
							hideObjectIndex = 0;
						}

					}

				}
			}
		}

		/// <summary>
		/// Destroys all part objects and the spare. It resets built but leaves treadmillPartsList
		/// holding the destroyed entries until Build assigns a new list.
		/// </summary>
		public void Clear()
		{
			built = false;

			if (treadmillPartsList != null && treadmillPartsList.Count > 0)
			{
				for (int i = 0; i < treadmillPartsList.Count; i++)
				{
					if (treadmillPartsList[i] != null)
						Destroy(treadmillPartsList[i].gameObject);
				}
			}

			// While animating, the spare is not in treadmillPartsList, so it is destroyed
			// separately.
			if (treadmillPartTMP1 != null)
				Destroy(treadmillPartTMP1.gameObject);
		}

		/// <summary>
		/// Lays out the slots. It measures the curve and each prefab, then picks prefab indices
		/// until the next one would pass the curve end, recording center spacing; prefabIndex and
		/// spawnLengths always grow together. It reseeds Unity's global Random from the squared
		/// distance between the first and last curve nodes, so RANDOM mode repeats for the same
		/// curve ends. Example: with curve length 10 and every prefab length 3, the start offset is
		/// 1.5; 4.5 and 7.5 fit and 10.5 does not, giving spawnLengths [0, 3, 3].
		/// </summary>
		public void UpdateMeshPrefab()
		{
			prefabIndex = new List<int>();
			lengths = new List<float>();
			spawnLengths = new List<float>();
			splineLength = 0;
			// The first slot has no predecessor, hence spacing 0.
			spawnLengths.Add(0);

			if (meshPrefab == null)
			{
				meshPrefab = new List<GameObject>();
			}

			prefabScaleList = new List<Vector3>();
			rotationList = new List<Vector3>();
			rendererBoundList = new List<Vector3>();

			// Without a curve, the lists stay empty and splineLength stays 0.
			if (!bezierCurve)
				return;

			// Calculate the length of the spline
			splineLength = bezierCurve.GetCurveLength();
			waveSmoothLength = splineLength * waveSmoothRatio;
			waveTimer = -1f;

			// Calculate the length of all prefabs
			if (meshPrefab.Count > 0)
			{
				int i = 0;
				// Null prefab entries are removed from the serialized list itself, not just
				// skipped.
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
					for (i = 0; i < meshPrefab.Count; i++)
					{
						if (UseThisRendererBounds != null)
						{
							renderer = UseThisRendererBounds.GetComponentInChildren<Renderer>(true);
						}
						else
							renderer = meshPrefab[i].GetComponentInChildren<Renderer>(true);

						if (renderer != null)
						{
							// Length = (bounds width * scale.x + spawnDist) * lossyScale.x. For
							// example, width 2, scale.x 1, spawnDist 1 and lossyScale.x 1 give 3.
							// A prefab without a renderer counts as width 1.
							lengths.Add((renderer.bounds.size.x * scale.x + spawnDist) * transform.lossyScale.x);
							rendererBoundList.Add(renderer.bounds.size);
						}
						else
						{
							lengths.Add((1f * scale.x + spawnDist) * transform.lossyScale.x);
							rendererBoundList.Add(Vector3.one);
						}

						prefabScaleList.Add(new Vector3(scale.x * meshPrefab[i].transform.localScale.x, scale.y * meshPrefab[i].transform.localScale.y, scale.z * meshPrefab[i].transform.localScale.z));
					}
				}
			}

			if (meshPrefab.Count <= 0)
			{
				return;
			}

			// Setup the prefab instances
			int nextPrefab = -1;

			// set seed
			if (bezierCurve.bezierNodes.Length > 0)
				Random.seed = (int)Mathf.Abs(Mathf.Round((bezierCurve.bezierNodes[0].transform.position - bezierCurve.bezierNodes[bezierCurve.bezierNodes.Length - 1].transform.position).sqrMagnitude));

			// set direction setting to normal (true or false are both normal, it is the counter for YOYO option)
			yoyoDirect = true;

			// get the first prefab and add its length to the counter
			nextPrefab = GetPrefabIndex(nextPrefab);



			// RANDOM draws again here, replacing the index that GetPrefabIndex(-1) just returned;
			// the other modes start at 0.
			if (prefabMode == Internal.Spline.PREFAB_MODE.RANDOM)
			{
				nextPrefab = Random.Range(0, meshPrefab.Count);
			}

			prefabIndex.Add(nextPrefab);




			currentLength = 0;
			// The first center sits half the prefab's length in, unless spawnDist is negative, in
			// which case the offset is |spawnDist|.
			currentLength += lengths[nextPrefab] * 0.5f;

			int prevPrefab = nextPrefab;

			if (spawnDist < 0)
			{
				currentLength = Mathf.Abs(spawnDist);
			}


			// get all next prefabs for as long as there is space left
			float targetLength = splineLength;
			bool isDone = true;
			// A hard cap of 500 iterations bounds the slot count even when the lengths are tiny.
			int maxCounter = 500;
			while (isDone && maxCounter > 0)
			{
				maxCounter--;

				nextPrefab = GetPrefabIndex(nextPrefab);
				// check if this prefab still fits on the spline
				currentLength += lengths[nextPrefab];
				// A slot fits while the running total stays below the curve length. Its spacing is
				// half the previous prefab's length plus half this one's.
				if (currentLength < targetLength)
				{
					spawnLengths.Add(lengths[nextPrefab] * 0.5f + lengths[prevPrefab] * 0.5f);
					prefabIndex.Add(nextPrefab);
					prevPrefab = nextPrefab;
				}
				else
				{
					// this one does not fit anymore and is too long
					// this time just stop

					isDone = false;

					// STARTEND swaps the last placed slot to the final prefab.
					if (prefabMode == Internal.Spline.PREFAB_MODE.STARTEND)
					{
						if (prefabIndex.Count > 0)
							prefabIndex[prefabIndex.Count - 1] = (meshPrefab.Count - 1);
					}

					break;
				}
			}


			//STRETCH RATIO
			// if the user want to stretch, change the spawn length so that the last element will fit with the spline's end.

			if (doStretch && spawnLengths.Count > 1)
			{
				// Stretching spreads the leftover length evenly over the gaps after the first
				// slot. Continuing the example: diff = 10 - (10.5 - 3) = 2.5 over 2 gaps, so
				// spawnLengths becomes [0, 4.25, 4.25].
				float diff = targetLength - (currentLength - lengths[nextPrefab]);
				int counter = Mathf.Max(1, spawnLengths.Count - 1);
				float diffByCounter = diff / counter;
				for (int i = 0; i < counter; i++)
				{
					if (i + 1 < spawnLengths.Count)
						spawnLengths[i + 1] += diffByCounter;
				}
			}
		}

		Vector3 GetPrefabRotation(Vector3 start, Vector3 end)
		{
			return Vector3.zero;
		}

		/// <summary>
		/// Returns the index that follows the given one in the current mode. With 3 prefabs, ORDER
		/// yields 0, 1, 2, 0, and YOYO flips yoyoDirect at each end to give 0, 1, 2, 1, 0, 1, 2.
		/// With a single prefab, YOYO stays at 0.
		/// </summary>
		int GetPrefabIndex(int index)
		{
			switch (prefabMode)
			{
				case Internal.Spline.PREFAB_MODE.ORDER:
					{
						index++;
						if (index >= meshPrefab.Count)
						{
							index = 0;
						}
					}
					break;

				case Internal.Spline.PREFAB_MODE.YOYO:
					{
						if (yoyoDirect == true)
						{
							index++;
							if (index > meshPrefab.Count - 1)
							{
								index = Mathf.Clamp(meshPrefab.Count - 2, 0, meshPrefab.Count - 1);
								yoyoDirect = false;
							}
						}
						else
						{
							index--;
							if (index < 0)
							{
								index = Mathf.Clamp(1, 0, meshPrefab.Count - 1);
								yoyoDirect = true;
							}
						}
					}
					break;

				case Internal.Spline.PREFAB_MODE.RANDOM:
					{
						// The int overload of Range excludes the upper bound, so the result is any
						// index from 0 to Count - 1.
						index = Random.Range(0, meshPrefab.Count);
					}
					break;

				case Internal.Spline.PREFAB_MODE.STARTEND:
					{
						// STARTEND uses prefab 0 for the first part, then prefab 1 for every part
						// after it, or 0 when there is only one prefab.
						if (prefabIndex.Count > 0)
							index = Mathf.Clamp(1, 0, meshPrefab.Count - 1);
						else
							index = 0;
					}
					break;

			}

			return index;
		}

		/// <summary>
		/// Returns the index of the highest set bit. A mask of 8 gives 3, and 10 also gives 3
		/// because only the top bit counts. A negative mask, with bit 31 set, gives 31; 0 or 1
		/// gives 0.
		/// </summary>
		public int ToLayer(int bitmask)
		{
			int result = bitmask <= -1 ? 31 : 0;
			while (bitmask > 1)
			{
				bitmask = bitmask >> 1;
				result++;
			}
			return result;
		}
	}
}
