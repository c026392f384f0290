/*
 * Makes a water volume that bobs by tweening its Y scale and pushes players inside it. Trigger
 * callbacks keep a duplicate-free list of PlayerBase roots. DoUpdate, which Unity does not call by
 * itself, applies the current and lift to those players whose position lies within the collider's
 * bounds.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class Water : MonoBehaviour
    {
        #region Public
        public float verticalPressure = 1f;

        public Vector3 waterFlow = new Vector3(1f, 0f, 0f);
        public float slowDownArmsRatio = 1f;
        #endregion
        #region Private

        /// <summary>
        /// Shared by every player in the loop, so a value set for one submerged player carries into
        /// the fade of the next player outside.
        /// </summary>
        private float currentPressure;

        private List<PlayerBase> playerList = new List<PlayerBase>();

        #endregion

        public BoxCollider waterCollider;

        private PlayerBase player;
        private bool isInList;

        private Vector3 velocity;

        private float armRatio;


        #region Unity Cycle

        private void Awake()
        {
            Vector3 localScale = transform.localScale;
            // Yoyos between the current height and y - 10/y over one second each way, forever (-1
            // loops). For y = 5 the low point is 3; for y = 10 it is 9.
            transform.DOScaleY(localScale.y - 10f / localScale.y, 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }

        private void OnDestroy()
        {
            transform.DOKill();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player"))
            {
                return;
            }

            // The tagged collider may be a child, so the PlayerBase is looked up in its parents.
            // Several child colliders entering still give one list entry.
            player = other.gameObject.GetComponentInParent<PlayerBase>();
            isInList = false;
            for (int i = 0; i < playerList.Count; i++)
            {
                if (playerList[i] == player)
                {
                    isInList = true;
                    break;
                }
            }

            if (!isInList)
            {
                playerList.Add(player);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag("Player"))
            {
                return;
            }

            // Removes the first match, so a player leaves the list as soon as any tagged collider
            // exits, even if others still touch the trigger.
            player = other.gameObject.GetComponentInParent<PlayerBase>();
            for (int i = 0; i < playerList.Count; i++)
            {
                if (playerList[i] == player)
                {
                    playerList.RemoveAt(i);
                    break;
                }
            }
        }
        #endregion

        #region Public

        public void DoUpdate()
        {
            if (GameManager.instance.gameHasStarted == false)
            {
                return;
            }

            for (int i = 0; i < playerList.Count; i++)
            {
                // A listed player counts as submerged only when its transform position is inside
                // the axis-aligned bounds, which can differ from its colliders touching the
                // trigger.
                if (waterCollider.bounds.Contains(playerList[i].transform.position))
                {
                    armRatio = playerList[i].GetArmLengthRatio();
                    currentPressure = verticalPressure;
                    // The x term is the target flow minus the present x velocity. With waterFlow.x
                    // 1, arm ratio 2 and speed upgrade 0.5, the target is 3, and with x velocity 1
                    // the value passed is 2. The speed multiplier is slowDownArmsRatio +
                    // armRatio/4, e.g. 1 + 0.5 = 1.5.
                    playerList[i].ChangeVelocity(new Vector3(waterFlow.x * armRatio * (1f + playerList[i].GetSpeedUpgradeValue()) - playerList[i].rigidBody.velocity.x, currentPressure, 0f));
                    playerList[i].ChangeVelocityLimits(new Vector3(0f, verticalPressure, 0f));
                    playerList[i].speedRatioMultiplier = slowDownArmsRatio + armRatio * 0.25f;
                }
                else
                {
                    // Eases the lift toward zero by a deltaTime fraction each call: pressure 1 at
                    // deltaTime 0.02 becomes 0.98. The speed multiplier resets to 1.
                    currentPressure = Mathf.Lerp(currentPressure, 0f, Time.deltaTime);
                    playerList[i].ChangeVelocity(new Vector3(0f, currentPressure, 0f));
                    playerList[i].speedRatioMultiplier = 1f;
                }
            }
        }

        #endregion
    }
}
