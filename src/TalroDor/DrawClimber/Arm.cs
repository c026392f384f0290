/*
 * Drives one climber's body with two arms made of collider pieces: it plays step sound and haptics
 * on arm contacts, removes arm pieces, counts what is left, and plays the hands-up celebration.
 * InitColliders must run first, since it fills the per-side collider lists that
 * DestroyPartOfTheArm, DestroyParts and GetArmsLength read. OnCollisionEnter records the colliders
 * of the latest contact in colliderList. DestroyCollisionParts later uses that record to cut each
 * hit arm from the hit piece onward, and then clears it. Each removal raises the position event
 * for the player only, and the per-side events for either side.
 */
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Sound;
using TalroDor.Internal.Spline;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class Arm : MonoBehaviour
    {
        public Transform rightArmParent;
        public Transform leftArmParent;
        public HingeJoint hingeJoint;
        public Rigidbody rigidBody;
        /// <summary>
        /// Contact points of the latest collision, kept for the editor gizmos;
        /// DestroyCollisionParts resets it to empty.
        /// </summary>
        private List<ContactPoint> contactPointList;
        /// <summary>
        /// Own copies of the colliders passed to InitColliders, ordered so the last entries are
        /// removed first; DestroyParts shortens these lists, while DestroyPartOfTheArm only
        /// disables entries.
        /// </summary>
        private List<Collider> rightArmColliders;
        private List<Collider> leftArmColliders;
        public AAGameEventListVector3 onDestroyArmParts;
        public AAGameEventBool rightArmPartsDestroyed;
        public AAGameEventBool leftArmPartsDestroyed;
        /// <summary>
        /// Whether this arm belongs to the human player; set by InitColliders and again by
        /// DestroyCollisionParts, it gates haptics and the position event.
        /// </summary>
        private bool isPlayer;
        /// <summary>
        /// Side of the latest collision and the body's z rotation at that time; compared with the
        /// side and rotation stored when the last side-change haptic played.
        /// </summary>
        private bool lastArmCollisionIsRightArm;
        private float newArmRotation, lastArmRotation;
        private bool lastHapticPlayedIsForRightArm;
        /// <summary>
        /// Real time of the last step sound and haptic, in seconds since startup; 0 until the first
        /// one plays.
        /// </summary>
        private float lastHapticArm = 0;
        private bool canHapticArm
        {
            get
            {
                // Haptics need at least 0.5 s of real time between them; realtimeSinceStartup
                // ignores Time.timeScale, so slow motion does not stretch the gap.
                if (Time.realtimeSinceStartup - lastHapticArm < 0.5f)
                    return false;
                else
                    return true;
            }
        }
        public void AddSpline(Transform playerArm)
        {
        }

        public void InitColliders(bool isPlayer, List<Collider> rightList, List<Collider> leftList)
        {
            this.isPlayer = isPlayer;

            // Copies the lists so that removals in DestroyParts never change the caller's lists.
            rightArmColliders = new List<Collider>(rightList);
            leftArmColliders = new List<Collider>(leftList);
        }

        public void DestroyArm()
        {
            if (hingeJoint != null)
            {
                // JointMotor is a struct, so it is changed on a copy and assigned back; zero
                // target velocity and zero force stop the hinge from driving, and the body is
                // unhooked before the object goes.
                var motor = hingeJoint.motor;
                motor.targetVelocity = 0;
                motor.force = 0;
                hingeJoint.connectedBody = null;
                hingeJoint.motor = motor;
            }

            // Clears the objects built by each spline mesh under this arm before the arm itself is
            // destroyed.
            foreach (var meshAlongSplineV2 in gameObject.GetComponentsInChildren<MeshAlongSplineV2>())
            {

                meshAlongSplineV2.DestroyObjects(0);
            }
        
            Destroy(gameObject);
        }
        private void OnDestroy()
        {
            // Runs the motor and spline teardown whenever the object is destroyed, not only
            // through a direct DestroyArm call.
            DestroyArm();
        }
        private void OnCollisionEnter(Collision other)
        {
            // Contacts before the game starts leave the recorded lists and the haptic state
            // untouched.
            if (!GameManager.instance.gameHasStarted)
                return;

            contactPointList = other.contacts.ToList();
            // Replaced on each collision, so only the latest collision's colliders wait for
            // DestroyCollisionParts.
            colliderList = new List<Collider>();
            for (int i = 0; i < contactPointList.Count; i++)
            {
                colliderList.Add(other.contacts[i].thisCollider);
                // The side is decided per contact, so when there are contacts on both arms the
                // last contact in the array wins; the rotation read is the body's, the same on
                // both branches.
                if (other.contacts[i].thisCollider.transform.IsChildOf(rightArmParent))
                {
                    newArmRotation = transform.rotation.eulerAngles.z;
                    lastArmCollisionIsRightArm = true;
                }
                else
                {
                    newArmRotation = transform.rotation.eulerAngles.z;
                    lastArmCollisionIsRightArm = false;
                }
            }
            if (isPlayer && contactPointList.Count > 0)
            {
                // A side change, or a body rotation more than 150 degrees from the one at the last
                // side-change haptic, plays after only 0.15 s; DeltaAngle wraps, so 350 and 10
                // degrees differ by 20. Example: the right arm hits 0.2 s after a left-arm haptic,
                // so it plays; a second right-arm hit 0.3 s later with little turn waits for the
                // 0.5 s gap.
                if (lastArmCollisionIsRightArm != lastHapticPlayedIsForRightArm || Mathf.Abs(Mathf.DeltaAngle(newArmRotation, lastArmRotation)) > 150)
                {
                    if (Time.realtimeSinceStartup - lastHapticArm > 0.15f)
                    {
                        SoundManager.PlayFX("SOUND STEP");
                        // Only this branch stores the side and rotation, so haptics from the else
                        // branch leave the reference for the next comparison unchanged.
                        lastHapticPlayedIsForRightArm = lastArmCollisionIsRightArm;
                        HapticHelper.LightImpact();
                        lastArmRotation = newArmRotation;
                        lastHapticArm = Time.realtimeSinceStartup;
                    }
                }
                else
                {
                    if (canHapticArm)
                    {
                        SoundManager.PlayFX("SOUND STEP");
                        HapticHelper.LightImpact();
                        lastHapticArm = Time.realtimeSinceStartup;
                    }
                }
            }
        }
        private List<Collider> colliderList = new List<Collider>();
        /// <summary>
        /// Sets isPlayer, then cuts each arm at every collider recorded by the latest collision;
        /// entries already destroyed compare equal to null in Unity and are skipped.
        /// </summary>
        public void DestroyCollisionParts(bool isPlayer)
        {
            this.isPlayer = isPlayer;
            if (colliderList.Count > 0)
            {

                for (int i = 0; i < colliderList.Count; i++)
                {
                    if (colliderList[i] != null)
                    {
                        DestroyParts(colliderList[i]);
                    }
                }
            }

            // Resetting both lists means a second call without a new collision removes nothing.
            contactPointList = new List<ContactPoint>();
            colliderList = new List<Collider>();
        }

        /// <summary>
        /// Destroys pieces from the tip of each arm inward. The count is how many
        /// pieces get removed: e.g. 0.3 on 10 colliders gives RoundToInt(3) = 3 per arm, and never
        /// fewer than 1.
        /// </summary>
        public bool DestroyPartOfTheArm(float percentToRemove)
        {
            List<Vector3> centerOfCollidersPosList = new List<Vector3>();

            bool isRightArmPartsDestroyed = false, isLeftArmPartsDestroyed = false;

            if (rightArmColliders != null)
            {
                // Rounding happens after the floor of 1: 0.04 on 10 colliders gives Max(1, 0.4) =
                // 1, and 0.25 gives RoundToInt(2.5) = 2 because Unity rounds halves to even; zero
                // or negative percentages still remove 1.
                int numberOfArmsPartsToRemove = Mathf.RoundToInt(Mathf.Max(1, percentToRemove * rightArmColliders.Count));

                MeshAlongSplineV2 meshAlongSplineV2 = rightArmParent.GetComponentInChildren<MeshAlongSplineV2>();

                for (int i = rightArmColliders.Count - 1; i >= 0; --i)
                {
                    // Entries destroyed earlier test false and are skipped without using up the
                    // count, so repeated calls eat further toward the root.
                    if (rightArmColliders[i])
                    {
                        centerOfCollidersPosList.Add(rightArmColliders[i].bounds.center);

                        if (meshAlongSplineV2)
                        {
                            meshAlongSplineV2.DestroySharedMeshAndCollider(rightArmColliders[i].gameObject);
                        }

                        // Destroy takes effect at the end of the frame, so the collider is also
                        // disabled at once, which makes GetArmsLength drop it in the same frame;
                        // the entry stays in the list.
                        Destroy(rightArmColliders[i].transform.parent.gameObject);
                        isRightArmPartsDestroyed = true;
                        rightArmColliders[i].enabled = false;

                        --numberOfArmsPartsToRemove;

                        // Reaching zero stops this side; if fewer live pieces remain than the
                        // count, the loop simply runs out.
                        if (numberOfArmsPartsToRemove == 0)
                        {
                            break;
                        }
                    }
                }
            }

            if (leftArmColliders != null)
            {
                int numberOfArmsPartsToRemove = Mathf.RoundToInt(Mathf.Max(1, percentToRemove * leftArmColliders.Count));

                MeshAlongSplineV2 meshAlongSplineV2 = leftArmParent.GetComponentInChildren<MeshAlongSplineV2>();

                for (int i = leftArmColliders.Count - 1; i >= 0; --i)
                {
                    if (leftArmColliders[i])
                    {
                        centerOfCollidersPosList.Add(leftArmColliders[i].bounds.center);

                        if (meshAlongSplineV2)
                        {
                            meshAlongSplineV2.DestroySharedMeshAndCollider(leftArmColliders[i].gameObject);
                        }

                        Destroy(leftArmColliders[i].transform.parent.gameObject);

                        isLeftArmPartsDestroyed = true;
                        leftArmColliders[i].enabled = false;

                        --numberOfArmsPartsToRemove;

                        if (numberOfArmsPartsToRemove == 0)
                        {
                            break;
                        }
                    }
                }
            }

            // Positions are sent for the player only, and only when at least one piece was
            // removed; the per-side events below fire for either side if their asset is assigned.
            if (isPlayer && centerOfCollidersPosList.Count != 0)
                onDestroyArmParts.Raise(centerOfCollidersPosList);


            if (isRightArmPartsDestroyed && rightArmPartsDestroyed)
            {
                rightArmPartsDestroyed.Raise(isPlayer);
            }
            if (isLeftArmPartsDestroyed && leftArmPartsDestroyed)
            {
                leftArmPartsDestroyed.Raise(isPlayer);
            }

            // True when either side lost at least one piece; false when both lists were null,
            // empty or already fully destroyed.
            return isRightArmPartsDestroyed || isLeftArmPartsDestroyed;
        }

        /// <summary>
        /// Counts enabled colliders on both arms as the arm length; colliders disabled or destroyed
        /// in DestroyPartOfTheArm no longer count.
        /// </summary>
        public int GetArmsLength()
        {
            // Precondition: InitColliders has run, since both lists are iterated without a null
            // check.
            int length = 0;
            foreach (var item in rightArmColliders)
            {
                if (item && item.enabled)
                    length++;
            }
            foreach (var item in leftArmColliders)
            {
                if (item && item.enabled)
                    length++;
            }
            return length;
        }
        public void HandsUp()
        {
            // Turns the body to 90 degrees over 0.2 s and snaps the arm pivots, the parents of the
            // arm parents, to opposite 35-degree poses that the loop below starts from.
            transform.DOLocalRotate(new Vector3(0, 0, 90), .2f);
            leftArmParent.parent.localEulerAngles = new Vector3(0, 0, 35);
            rightArmParent.parent.localEulerAngles = new Vector3(0, 0, -35);
            DoHappyHands();
        }
        public void DoHappyHands()
        {
            // Each pivot swings across to the opposite pose in 0.3 s and back, with the right one
            // 0.1 s behind the left. One cycle: left 0 to 0.3 s, right 0.1 to 0.4 s, left back 0.4
            // to 0.7 s, right back 0.5 to 0.8 s, repeated forever by SetLoops(-1); the sequence is
            // not stored here.
            var seq = DOTween.Sequence();
            seq.Insert(0, leftArmParent.parent.DOLocalRotate(new Vector3(0, 0, -35), .3f).SetEase(Ease.Linear));
            seq.Insert(0.1f, rightArmParent.parent.DOLocalRotate(new Vector3(0, 0, 35), .3f).SetEase(Ease.Linear));
            seq.Insert(0.4f, leftArmParent.parent.DOLocalRotate(new Vector3(0, 0, 35), .3f).SetEase(Ease.Linear));
            seq.Insert(0.5f, rightArmParent.parent.DOLocalRotate(new Vector3(0, 0, -35), .3f).SetEase(Ease.Linear));
            seq.SetLoops(-1);
        }

        /// <summary>
        /// Cuts each arm at the given collider, matched by transform: the match and every later
        /// entry are destroyed and removed from the list. Example: 8 right colliders with the hit
        /// at index 5 removes entries 5, 6 and 7, leaving 5.
        /// </summary>
        private void DestroyParts(Collider collider)
        {
            List<Vector3> centerOfCollidersPosList = new List<Vector3>();

            bool isRightArmPartsDestroyed = false, isLeftArmPartsDestroyed = false;

            MeshAlongSplineV2 meshAlongSplineV2 = rightArmParent.GetComponentInChildren<MeshAlongSplineV2>();

            for (int i = 0; i < rightArmColliders.Count; ++i)
            {
                if (rightArmColliders[i])
                {
                    if (rightArmColliders[i].transform == collider.transform)
                    {
                        // RemoveAt shifts the next entry into index i, so this loop runs until the
                        // list is cut back to length i, removing null entries too.
                        while (rightArmColliders.Count > i)
                        {
                            if (rightArmColliders[i])
                            {
                                centerOfCollidersPosList.Add(rightArmColliders[i].bounds.center);

                                if (meshAlongSplineV2)
                                {
                                    meshAlongSplineV2.DestroySharedMeshAndCollider(rightArmColliders[i].gameObject);
                                }

                                Destroy(rightArmColliders[i].transform.parent.gameObject);
                                isRightArmPartsDestroyed = true;
                            }

                            rightArmColliders.RemoveAt(i);
                        }

                        // Only the first match on this side is cut.
                        break;
                    }
                }
            }

            meshAlongSplineV2 = leftArmParent.GetComponentInChildren<MeshAlongSplineV2>();
            for (int i = 0; i < leftArmColliders.Count; ++i)
            {
                if (leftArmColliders[i])
                {
                    if (leftArmColliders[i].transform == collider.transform)
                    {
                        while (leftArmColliders.Count > i)
                        {
                            if (leftArmColliders[i])
                            {
                                centerOfCollidersPosList.Add(leftArmColliders[i].bounds.center);

                                if (meshAlongSplineV2)
                                {
                                    meshAlongSplineV2.DestroySharedMeshAndCollider(leftArmColliders[i].gameObject);
                                }

                                Destroy(leftArmColliders[i].transform.parent.gameObject);

                                isLeftArmPartsDestroyed = true;
                            }

                            leftArmColliders.RemoveAt(i);
                        }

                        break;
                    }
                }
            }

            // Every remaining collider on both arms is switched off and then back on, so each live
            // one ends enabled.
            for (int i = 0; i < leftArmColliders.Count; ++i)
            {
                if (leftArmColliders[i])
                {
                    leftArmColliders[i].enabled = false;
                }
            }
            for (int i = 0; i < rightArmColliders.Count; ++i)
            {
                if (rightArmColliders[i])
                {
                    rightArmColliders[i].enabled = false;
                }
            }

            for (int i = 0; i < leftArmColliders.Count; ++i)
            {
                if (leftArmColliders[i])
                {
                    leftArmColliders[i].enabled = true;
                }
            }
            for (int i = 0; i < rightArmColliders.Count; ++i)
            {
                if (rightArmColliders[i])
                {
                    rightArmColliders[i].enabled = true;
                }
            }

            // Unlike DestroyPartOfTheArm, this raises the position event for the player even when
            // no piece matched and the list is empty.
            if (isPlayer)
                onDestroyArmParts.Raise(centerOfCollidersPosList);


            if (isRightArmPartsDestroyed && rightArmPartsDestroyed)
            {
                rightArmPartsDestroyed.Raise(isPlayer);
            }
            if (isLeftArmPartsDestroyed && leftArmPartsDestroyed)
            {
                leftArmPartsDestroyed.Raise(isPlayer);
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            // Editor aid: draws yellow spheres of radius 0.1 at the latest recorded contact
            // points; they disappear after DestroyCollisionParts resets the list.
            if (contactPointList != null && contactPointList.Count > 0)
                for (int i = 0; i < contactPointList.Count; i++)
                {
                    Gizmos.DrawSphere(contactPointList[i].point, .1f);
                }
        }
    }
}
