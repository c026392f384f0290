/*
 * Links the drawing surface to the player and to the hand hint. Init stores the player and
 * registers OnMeshCreated with the extrusion, so each finished stroke mesh becomes a new arms
 * spline for the player. The stroke callbacks set Time.timeScale to drawingTimeScale while a
 * stroke is drawn and put it back to 1 when the stroke ends. The hint is a single instance:
 * tutoAnim holds it, and waitingForDestroy covers the hide animation, during which the hint
 * already counts as gone.
 */
using UnityEngine;
using TalroDor.Internal;
using TalroDor.Internal.Spline;
using TalroDor.Internal.Sound;

namespace TalroDor.DrawClimber
{
    public class DrawingManager : MonoBehaviour
    {
        #region Variables

        [Header("REFERENCES")]
        public Player player = null;
        public AALineDrawingExtrusion lineDrawingExtrusion = null;
        /// <summary>
        /// Read at the start of every stroke and applied as Time.timeScale until OnStopDrawing or
        /// StopDrawing puts it back to 1.
        /// </summary>
        public GlobalFloat drawingTimeScale = null;

        bool isRunning = false;

        public TutoAnimation tutoAnimationPrefab = null;
        public TutoAnimation tutoAnimationTunnelPrefab = null;
        public TutoAnimation tutoAnimationBlockedPrefab = null;
        /// <summary>
        /// The single live hint, or null; ShowNewTutoAnimation spawns a new one only while this is
        /// null.
        /// </summary>
        private TutoAnimation tutoAnim = null;
        /// <summary>
        /// True from HideTutoAnim until the DestroyTutoAnim callback runs, while tutoAnim is still
        /// set but fading out.
        /// </summary>
        private bool waitingForDestroy = false;
        /// <summary>
        /// Added to the drawing plane's world position when a hint is placed; at zero the hint sits
        /// exactly on the plane's position.
        /// </summary>
        private Vector3 tutoShiftPosition = Vector3.zero;

        #endregion

        #region Game States Management

        public bool IsTutoShowing()
        {
            // The hint object still exists during its hide animation, but callers should already
            // treat it as not showing.
            if (waitingForDestroy)
            {
                return false;
            }

            return tutoAnim != null;
        }

        public void Init(Player player)
        {
            this.player = player;

            // Every mesh the extrusion builds comes back through OnMeshCreated, which forwards it
            // to the player.
            lineDrawingExtrusion.SetMeshCreatedCallback(OnMeshCreated);
            lineDrawingExtrusion.HideDrawingPlane(false);
        }

        /// <summary>
        /// The hand hint shows on the plane until the first stroke hides it.
        /// </summary>
        public void StartDrawing()
        {
            lineDrawingExtrusion.ShowDrawingPlane(true);
            lineDrawingExtrusion.StartDrawing();
            // Has no effect if a hint already exists, even one that is fading out.
            ShowNewTutoAnimation(TUTO_TYPE.NORMAL);
        }

        public void StopDrawing(string why = "")
        {
            lineDrawingExtrusion.HideDrawingPlane(true);
            lineDrawingExtrusion.StopDrawing(true);

            // Restores normal speed in case drawing is stopped in the middle of a slowed stroke.
            Time.timeScale = 1;
        }

        public void StopDrawing(int currentLevel, bool perfect, int score)
        {
            StopDrawing();
        }

        #endregion

        #region Callbacks

        public void OnStartDrawing()
        {
            // The game runs in slow motion while a stroke is in progress; the first stroke also
            // dismisses the hint.
            Time.timeScale = this.drawingTimeScale.Get();
            HideTutoAnim();
            HapticHelper.MediumImpact();
        }

        public void OnStopDrawing()
        {
            Time.timeScale = 1;
            HapticHelper.MediumImpact();
        }

        public void OnDrawing()
        {
            // The paper sound depends on the haptics flag, but the light impact is requested on
            // every drawing tick.
            if (HapticHelper.canHaptic)
            {
                SoundManager.PlayFX("SOUND PAPER");
            }
            HapticHelper.LightImpact();
        }

        #endregion

        #region Tuto Targets

        public void HideTutoAnim()
        {
            // DestroyTutoAnim is passed as the callback of HideAnimation, so the object is
            // destroyed only after the hide animation finishes.
            if (tutoAnim != null)
            {
                waitingForDestroy = true;
                tutoAnim.HideAnimation(DestroyTutoAnim);
            }
        }

        public void DestroyTutoAnim()
        {
            // Clearing the flag and the reference lets ShowNewTutoAnimation spawn a fresh hint
            // afterwards.
            waitingForDestroy = false;
            Destroy(tutoAnim.gameObject);
            tutoAnim = null;
        }

        public void OnMeshCreated(Spline spline)
        {
            // A kinematic rigidbody means the player has not started yet. The first mesh starts
            // the player, and later meshes only replace its arms.
            if (player.rigidBody.isKinematic)
            {
                player.StartPlayer();
            }

            player.CreateNewArms(spline);

        }

        public void ShowNewTutoAnimation(TUTO_TYPE tutoType)
        {

            // A request made while a hint exists, including one that is fading out, is dropped
            // rather than queued.
            if (tutoAnim == null)
            {
                switch (tutoType)
                {
                    case TUTO_TYPE.NORMAL:
                        // The three cases differ only in the prefab. The hint is parented to the
                        // extrusion, then its world position is set to the plane position plus
                        // tutoShiftPosition.
                        tutoAnim = Instantiate(tutoAnimationPrefab, lineDrawingExtrusion.transform);
                        tutoAnim.transform.position = (lineDrawingExtrusion.drawingPlane.transform.position + tutoShiftPosition);
                        tutoAnim.Init();
                        tutoAnim.ShowAnimation();
                        break;
                    case TUTO_TYPE.TUNNEL:
                        tutoAnim = Instantiate(tutoAnimationTunnelPrefab, lineDrawingExtrusion.transform);
                        tutoAnim.transform.position = (lineDrawingExtrusion.drawingPlane.transform.position + tutoShiftPosition);
                        tutoAnim.Init();
                        tutoAnim.ShowAnimation();
                        break;
                    case TUTO_TYPE.BLOCKED:
                        tutoAnim = Instantiate(tutoAnimationBlockedPrefab, lineDrawingExtrusion.transform);
                        tutoAnim.transform.position = (lineDrawingExtrusion.drawingPlane.transform.position + tutoShiftPosition);
                        tutoAnim.Init();
                        tutoAnim.ShowAnimation();
                        break;
                    default:
                        break;
                }

            }
        }

        #endregion
    }
}
