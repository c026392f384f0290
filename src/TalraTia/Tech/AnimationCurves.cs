/*
 * Fills the curves list with one named AnimationCurve for each DOTween Ease, so each easing can be
 * seen or reused as a Unity curve. SetUpCurves rebuilds the list from scratch each time it runs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace TalraTia.Tech
{
    public class AnimationCurves : MonoBehaviour
    {
        public List<CurveInfo> curves = new List<CurveInfo>();

        public void SetUpCurves()
        {
            // A new list is assigned first, so calling SetUpCurves again replaces the old entries
            // instead of appending a second copy.
            curves = new List<CurveInfo>();

            for (int i = 0; i < Enum.GetNames(typeof(Ease)).Length; i++)
            {
                CurveInfo ci = new CurveInfo();
                // The loop index is cast straight to Ease, and ToString gives the entry its name.
                Ease ease = (Ease) i;
                ci.name = ease.ToString();
                ci.curve = CurveEasing.GenerateAnimationCurve(ease);
                curves.Add(ci);
            }
        }
    }
}
