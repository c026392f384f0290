/*
 * Flashes the drawing plane's colour to show a drawing result. OnDrawingDone sends success to a
 * green flash and failure to a red flash with a scale punch. Each new flash first completes any
 * sequence still running, so colour and scale reach their end values before the next one starts.
 * The sequences run in unscaled time, so they play at full speed even while Time.timeScale is
 * lowered.
 */
using DG.Tweening;
using UnityEngine;
using TalroDor.Internal.Spline;

namespace TalroDor.DrawClimber
{
    public class DrawingPlaneAnimationsHandler : MonoBehaviour
    {
        /// <summary>
        /// Punch settings. With Power at 0.1 the punch strength is a tenth of the default scale, so
        /// (2,1,2) punches by (0.2,0.1,0.2).
        /// </summary>
        private int Vibrato = 10;
        private float Elasticity = 1f;
        private float Power = 0.1f;

        private Renderer _renderer = null;
        private Sequence _anim = null;
        private Vector3 _defaultScale;
        public Material PlaneMat;

        private void Awake()
        {
            _renderer = GetComponent<Renderer>();

            // Without PlaneMat the renderer keeps its own material; the fail animation punches
            // and resets the scale around the plane's own scale either way.
            if (_renderer != null && PlaneMat != null)
            {
                // Reading .material after this assignment gives the renderer its own instance, so
                // the colour tweens do not change other users of PlaneMat.
                _renderer.material = PlaneMat;
                _renderer.material.color = Color.white;
            }
            if (_renderer != null)
                _defaultScale = _renderer.transform.localScale;
        }

        private void Update()
        {
            // DEBUG
            if (Input.GetKeyDown(KeyCode.A))
            {
                // Pressing A builds a two-node test spline and reports it as a successful drawing.
                _renderer = GetComponent<Renderer>();
                Spline s = new Spline();
                s.AddNode(new SplineNode(new Vector3(5, 0, 0), new Vector3(5, 0, -3)));
                s.AddNode(new SplineNode(new Vector3(10, 0, 0), new Vector3(10, 0, 3)));
                OnDrawingDone(s, true);
            }
        }

        public void OnDrawingFail()
        {
            // Complete(true) also fires callbacks, so an interrupted fail flash still runs its
            // scale reset.
            if (_anim != null && _anim.IsActive())
                _anim.Complete(true);

            _anim = DOTween.Sequence();

            // Red arrives over 0.3s and white returns from 0.3s to 0.6s, which sets the sequence
            // length to 0.6s.
            _anim.Insert(0f, _renderer.material.DOColor(Color.red, 0.3f).SetEase(Ease.OutBack));
            _anim.Insert(0.3f, _renderer.material.DOColor(Color.white, 0.3f).SetEase(Ease.InBack));

            _anim.Insert(0, _renderer.transform.DOPunchScale(_defaultScale * Power, 0.5f, Vibrato, Elasticity));
            // Appended at the sequence end (0.6s), after the 0.5s punch, so the scale lands
            // exactly on _defaultScale.
            _anim.AppendCallback(() => _renderer.transform.localScale = _defaultScale);

            _anim.SetUpdate(true);
        }

        public void OnDrawingPass()
        {
            if (_anim != null && _anim.IsActive())
                _anim.Complete(true);

            _anim = DOTween.Sequence();

            _anim.Insert(0, _renderer.material.DOColor(Color.green, 0.3f).SetEase(Ease.OutBack));
            _anim.Insert(0.3f, _renderer.material.DOColor(Color.white, 0.3f).SetEase(Ease.InBack));

            _anim.SetUpdate(true);
        }

        public void OnDrawingDone(Spline s, bool success)
        {
            // No flash plays when the object has no Renderer.
            if (_renderer != null)
            {
                if (success)
                    OnDrawingPass();
                else
                    OnDrawingFail();
            }
        }
    }
}
