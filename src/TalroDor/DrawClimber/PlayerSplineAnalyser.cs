/*
 * Picks a reference spline for the player to draw and compares the player's drawing with it.
 * OnStartClicked turns looping on and picks a random copy, and OnReachedDrawingBoard sets the
 * player's current target. CompareDrawings gives both splines to the Comparer and, while looping,
 * picks the next one. OnRaceStarted stops looping and clears the target. The reference line is
 * drawn only when the previous comparison left _lastIsFailed set.
 */
using TalroDor.Internal;
using TalroDor.Internal.Spline;
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.DrawClimber
{
    public class PlayerSplineAnalyser : MonoBehaviour
    {
        private static PlayerSplineAnalyser _instance;
        public static PlayerSplineAnalyser Instance
        {
            get
            {
                // The instance is looked up lazily, and Awake overwrites it with the live
                // instance.
                if (!_instance)
                {
                    _instance = FindObjectOfType<PlayerSplineAnalyser>();
                }
                return _instance;
            }
        }

        public List<Spline> SplinesToAnalysis;
        public List<Spline> SplinesToAnalysisV2;
        public SplineComparer Comparer;
        public LineRendererFromSpline RendererFromSpline;

        public Spline GetRandomSpline()
        {
            // The flag chooses which list to use. A missing handler falls back to the V2 list.
            if(ABTestHandler.instance != null && ABTestHandler.instance.DRAWING_OBSTACLE)
            {
                return SplinesToAnalysis.GetRandomValue();
            }
            return SplinesToAnalysisV2.GetRandomValue();
        }

        public bool Loop;

        private Spline _current;
        private bool _lastIsFailed;

        private void Awake()
        {
            _instance = this;
            _lastIsFailed = false;
            RendererFromSpline.Hide();
        }

        private void OnDestroy()
        {
            if(_instance == this)
            {
                _instance = null;
            }
        }

        private void ChangeDrawing(Spline s)
        {
            _current = s;
            if(_lastIsFailed)
            {
                // The guide line is shown only after a failed comparison.
                RendererFromSpline.Spline = _current;
                RendererFromSpline.Draw();
            }
        }

        public void OnReachedDrawingBoard(Spline s, bool isPlayer)
        {
            if(isPlayer)
            {
                ChangeDrawing(s);
            }
        }

        public void CompareDrawings(Spline s, bool isPlayer)
        {
            // Non-player drawings, and calls with no active target, are ignored.
            if (isPlayer && _current != null)
            {
                Comparer.ReferenceSpline = _current;
                Comparer.ComparedSpline = s;

                RendererFromSpline.Hide();

                // _current is cleared and the failure flag set before Compare. The flag stays set
                // only if _current is non-null again when Compare returns.
                _current = null;
                _lastIsFailed = true;

                Comparer.Compare();

                if(_current == null)
                {
                    _lastIsFailed = false;
                }

                if (Loop)
                {
                    // A copy is instantiated so that the stored spline assets are not modified.
                    ChangeDrawing(Instantiate(GetRandomSpline()));
                }
            }
        }

        public void OnStartClicked()
        {
            Loop = true;
            ChangeDrawing(Instantiate(GetRandomSpline()));
        }

        public void OnRaceStarted()
        {
            Loop = false;
            _current = null;
            RendererFromSpline.Hide();
        }
    }
}
