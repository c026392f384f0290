/*
 * Starts a wheel rolling when a layer 9 collider enters its trigger: its rigidbody stops being
 * kinematic, and the door can turn 90 degrees. DoUpdate must be driven from outside each frame. It
 * stops the wheel once the wheel passes the limit's x or its time runs out. Stopping gives every
 * MeshBender collected at the start a Rigidbody so they fall. _stopped prevents any restart.
 */
using TalroDor.Internal.Spline;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace Raltato
{
    public class RollingWheel : MonoBehaviour
    {
        public Rigidbody rigidBody;
        public Transform wheelHorizontalLimit;
        public GameObject wheelDoor;
        public bool rotateDoor = false;

        private bool _rolling = false;
        private bool _stopped = false;
        private MeshBender[] _splineObjects;
        private float _lifeTime;

        void Awake()
        {
            // This is the time budget in seconds: a limit 12 units away gives 4 seconds before the
            // wheel is stopped anyway.
            _lifeTime = Vector3.Distance(wheelHorizontalLimit.position, transform.position) / 3f;
        }

        void OnTriggerEnter(Collider other)
        {
            if (!_rolling && !_stopped)
            {
                if (other.gameObject.layer == 9)
                {
                    rigidBody.isKinematic = false;
                    _rolling = true;
                    if (rotateDoor)
                    {
                        // SetRelative adds -90 degrees about local z to the door's current
                        // rotation.
                        wheelDoor.transform.DOLocalRotate(-90f * Vector3.forward, .5f).SetRelative().SetEase(Ease.Linear);
                    }
                    _splineObjects = GetComponentsInChildren<MeshBender>();
                }
            }
        }

        public void DoUpdate()
        {
            if (!_rolling || _stopped)
            {
                return;
            }
            
            // Only world x is compared, so the wheel is expected to roll toward increasing x.
            if (transform.position.x >= wheelHorizontalLimit.position.x)
            {
                StopWheel();
                return;
            }

            _lifeTime -= Time.deltaTime;
            if (_lifeTime <= 0f)
            {
                StopWheel();
            }
        }

        private void StopWheel()
        {
            _stopped = true;
            _rolling = false;

            if (_splineObjects == null)
            {
                return;
            }
            
            foreach (var splineObject in _splineObjects)
            {
                // Unity's null check skips benders destroyed since they were collected.
                if (splineObject)
                {
                    splineObject.gameObject.AddComponent<Rigidbody>();
                }
            }
        }
        
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(wheelHorizontalLimit.position, 1f);
        }
    }
}
