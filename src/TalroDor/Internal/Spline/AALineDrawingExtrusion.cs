using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// The line drawing of the scene, with the drawing plane shown and hidden around each drawing
    /// and an optional marker of the finger.
    /// </summary>
    public class AALineDrawingExtrusion : IAALineDrawingExtrusion
    {
        /// <summary>
        /// The plane's scale when shown; taken from the plane at Awake.
        /// </summary>
        public Vector3 drawingPlaneScale;

        /// <summary>
        /// A marker of the finger, shown or hidden by ShowThumbTracking.
        /// </summary>
        public GameObject thumbTracking;

        private const float planeAnimationDuration = 0.3f;

        public override void Awake()
        {
            base.Awake();
            drawingPlaneScale = drawingPlane.localScale;
        }

        /// <summary>
        /// Animated, the plane grows from nothing; on unscaled time, since drawing slows the game.
        /// </summary>
        public void ShowDrawingPlane(bool animated)
        {
            drawingPlane.DOKill();
            drawingPlane.gameObject.SetActive(true);
            if (animated)
            {
                drawingPlane.localScale = Vector3.zero;
                drawingPlane.DOScale(drawingPlaneScale, planeAnimationDuration).SetEase(Ease.OutBack).SetUpdate(true);
            }
            else
            {
                drawingPlane.localScale = drawingPlaneScale;
            }
        }

        /// <summary>
        /// A hidden plane is inactive, so its collider has no bounds and no touch starts a drawing.
        /// Animated, it shrinks away first; hidden, it keeps its shown scale.
        /// </summary>
        public void HideDrawingPlane(bool animated)
        {
            drawingPlane.DOKill();
            if (animated && drawingPlane.gameObject.activeSelf)
            {
                drawingPlane.DOScale(Vector3.zero, planeAnimationDuration).SetEase(Ease.InBack).SetUpdate(true)
                    .OnComplete(() =>
                    {
                        drawingPlane.gameObject.SetActive(false);
                        drawingPlane.localScale = drawingPlaneScale;
                    });
            }
            else
            {
                drawingPlane.gameObject.SetActive(false);
            }
        }

        public void ShowThumbTracking(bool show)
        {
            if (thumbTracking != null)
            {
                thumbTracking.SetActive(show);
            }
        }
    }
}
