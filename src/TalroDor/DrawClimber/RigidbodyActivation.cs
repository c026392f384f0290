/*
 * Keeps a physics object frozen until something on the Player or Spline layer touches it, then
 * lets it fall or break apart. Awake makes the main body kinematic and removes every child
 * Rigidbody, remembering each child's GameObject and mass. It also turns every collider into a
 * trigger so the first touch arrives as OnTriggerEnter. That first qualifying touch activates the
 * object once. It restores the bodies, makes the colliders solid again, and can play a haptic when
 * the object belongs to the player's level.
 */
using UnityEngine;
using TalroDor.Internal;
using TalraTia.Tech;
using System.Collections.Generic;

namespace TalroDor.DrawClimber
{
    public class RigidbodyActivation : MonoBehaviour
    {
        public Rigidbody rigidbody;
        public HAPTIC_STRENGTH hapticStrength;

        Collider[] colliderList;
        Rigidbody[] rigidbodyList;
        List<GameObject> gameObjectList;
        List<float> massList;

        bool isActive;
        bool isPlayer;

        int layerPlayer, layerSpline;

        void Awake()
        {
            // Rigidbody ---------
            rigidbody.isKinematic = true;
            rigidbodyList = transform.GetComponentsInChildren<Rigidbody>();

            gameObjectList = new List<GameObject>();
            massList = new List<float>();

            for (int i = 0; i < rigidbodyList.Length; i++)
            {
                // GetComponentsInChildren also returns the root's own Rigidbody, so it is skipped
                // here and kept.
                if (rigidbody != rigidbodyList[i])
                {
                    gameObjectList.Add(rigidbodyList[i].gameObject);
                    massList.Add(rigidbodyList[i].mass);

                    // The lists keep the GameObject and mass in matching order, so they outlive
                    // the removed component.
                    Destroy(rigidbodyList[i]);
                }
            }

            // Colliders ---------
            colliderList = transform.GetComponentsInChildren<Collider>();

            for (int i = 0; i < colliderList.Length; i++)
                colliderList[i].isTrigger = true;

            // Misc --------------
            isActive = false;

            layerPlayer = LayerMask.NameToLayer("Player");
            layerSpline = LayerMask.NameToLayer("Spline");
        }

        void OnTriggerEnter(Collider other)
        {
            // Check
            if (isActive || (other.gameObject.layer != layerPlayer && other.gameObject.layer != layerSpline))
                return;

            // Go
            isActive = true;

            // When child bodies were recorded, the root body is removed so the pieces move on
            // their own. Otherwise the root itself starts simulating.
            if (gameObjectList.Count > 0)
                Destroy(rigidbody);
            else
                rigidbody.isKinematic = false;

            // Re-added bodies get back the masses recorded in Awake.
            for (int i = 0; i < gameObjectList.Count; i++)
                gameObjectList[i].AddComponent<Rigidbody>().mass = massList[i];

            for (int i = 0; i < colliderList.Length; i++)
                colliderList[i].isTrigger = false;

            // Audio & Haptic ----
            if (hapticStrength == HAPTIC_STRENGTH.NONE) return;

            Level lvl = GetComponentInParent<Level>();

            // isPlayer stays false when there is no Level parent, so no haptic plays.
            if (lvl)
                isPlayer = lvl.GetIsPlayer();

            if (isPlayer)
                switch (hapticStrength)
                {
                    case HAPTIC_STRENGTH.NONE: break;
                    case HAPTIC_STRENGTH.SELECTION: HapticHelper.Selection(); break;
                    case HAPTIC_STRENGTH.LIGHT: HapticHelper.LightImpact(); break;
                    case HAPTIC_STRENGTH.MEDIUM: HapticHelper.MediumImpact(); break;
                    case HAPTIC_STRENGTH.HEAVY: HapticHelper.HeavyImpact(); break;
                    default: break;
                }
        }
    }
}
