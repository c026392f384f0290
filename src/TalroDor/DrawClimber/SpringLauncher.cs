/*
 * A spring pad that tells its PathLauncher when a player touches it and plays a bounce animation.
 * Contact counts only from a Player or Spline layer collider whose object has a PlayerBase parent;
 * it then notifies the launcher and plays a jump sound, while public LaunchAnimation pops the top
 * and spring, then eases both back.
 */
using TalroDor.Internal;
using TalroDor.Internal.Sound;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class SpringLauncher : MonoBehaviour
    {
        public Transform top;
        public Transform spring;
        public Collider collider;

        public PathLauncher pathLauncher;

        int layerPlayer;
        int layerSpline;

        void Awake(){
            layerPlayer = LayerMask.NameToLayer("Player");
            layerSpline = LayerMask.NameToLayer("Spline");
            if(pathLauncher == null){
                pathLauncher = GetComponentInParent<PathLauncher>();
            }
        }

        void OnCollisionEnter(Collision other)
        {
            // The layer is read from the touched collider, but the PlayerBase search starts from
            // other.gameObject.
            if(other.collider.gameObject.layer == layerPlayer || other.collider.gameObject.layer == layerSpline ){
                if(other.gameObject.GetComponentInParent<PlayerBase>() != null) {
                    pathLauncher.OnSpringCollision();
                    SoundManager.PlayFX("SOUND JUMP");
                }
            }
        }
        
        public void LaunchAnimation(){
            HapticHelper.MediumImpact();
            
            // The collider stays off for the 0.25s rise and is re-enabled on completion, so
            // contacts during the pop are ignored.
            collider.enabled = false;

            // Killing running tweens and snapping back to 0.5 lets a relaunch restart cleanly
            // instead of stacking moves.
            top.DOKill();

            top.localPosition = new Vector3(0, 0.5f, 0);
            top.DOLocalMoveY(2.5f, 0.25f).SetEase(Ease.OutBack).OnComplete(()=>{
                top.DOLocalMoveY(0.5f, 1).SetEase(Ease.Linear);
                collider.enabled = true;
            });

            spring.DOKill();
            // Timing mirrors the top: stretch to 1 in 0.25s, then settle to 0.45 over 1s.
            spring.DOScaleY(1, 0.25f).SetEase(Ease.OutBack).OnComplete(()=>{
                spring.DOScaleY(0.45f, 1).SetEase(Ease.Linear);
            });
        }
    }
}
