/*
 * Switches the player to Robot-driven physics when a start rewarded video was taken. OnSkinUpdated
 * stores the collider of the skin that belongs to this side, and OnRVTaken plays a looping spin
 * preview. OnGameStarted stops the preview. Then, for the player when StartRVTaken is set, it
 * forces the special shoes and adds a Robot to the skin collider's object, set up from three
 * global floats. The remaining methods only pass updates, hand creation and foot loss on to that
 * Robot once it exists.
 */
using TalroDor.Internal;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class PlayerPhysicSelector : MonoBehaviour
    {
        [SerializeField] private GlobalBool StartRVTaken;
        [SerializeField] private GameObject RVTakenShoes;
        [SerializeField] private GameObject AnimationOnRVTaken;

        [SerializeField] private GlobalFloat m_LegRotationSpeed;
        [SerializeField] private GlobalFloat m_MinForwardDirection;
        [SerializeField] private GlobalFloat m_SteepGroundSpeed;
        private GameObject _currentPhysic;

        Player _player;
        private Collider _skinPhysic;
        private Robot _robot;

        private Tween _StartRVTween;

        public void Awake()
        {
            AnimationOnRVTaken.SetActive(false);
            _player = GetComponentInParent<Player>();
        }

        public void OnSkinUpdated(GameObject skin, bool isPlayer)
        {
            // Skin updates for the other side (player or not) are ignored.
            if(isPlayer == _player.GetIsPlayer())
            {
                _skinPhysic = skin.GetComponentInChildren<Collider>();
            }
        }

        public void OnRVTaken()
        {
            AnimationOnRVTaken.SetActive(true);
            // One full turn around local Y per second, linear, looping forever (-1).
            _StartRVTween = AnimationOnRVTaken.transform.DOLocalRotate(new Vector3(0, -360, 0), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        }

        public void OnGameStarted()
        {
            AnimationOnRVTaken.SetActive(false);
            // The tween is killed only while it is still active. The reference is cleared either
            // way, so a later start finds nothing to kill.
            if (_StartRVTween != null && _StartRVTween.IsActive())
            {
                _StartRVTween.Kill();
            }
            _StartRVTween = null;
            if (_player.GetIsPlayer() && StartRVTaken.value)
            {
                _player.ForceShoesPrefab(RVTakenShoes);
                // Without a skin collider stored before the game starts, no Robot is added, and
                // the forwarding methods then do nothing.
                if (_skinPhysic != null)
                {
                    _robot = _skinPhysic.gameObject.AddComponent<Robot>();
                    _robot.Setup(m_LegRotationSpeed, m_MinForwardDirection, m_SteepGroundSpeed);
                }
            }
        }

        public void DoUpdate()
        {
            if(_robot != null)
            {
                _robot.DoUpdate();
            }
        }

        public void OnHandsCreated(PlayerBase playerBase)
        {
            if (_robot != null)
            {
                _robot.OnHandsCreated(playerBase);
            }
        }

        public void OnLeftFootDestroyed(bool isPlayer)
        {
            if(_robot != null)
            {
                _robot.OnLeftFootDestroyed(isPlayer);
            }
        }

        public void OnRightFootDestroyed(bool isPlayer)
        {
            if (_robot != null)
            {
                _robot.OnRightFootDestroyed(isPlayer);
            }
        }
    }
}
