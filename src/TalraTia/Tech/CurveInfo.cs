using System;
using UnityEngine;

namespace TalraTia.Tech
{
    /// <summary>
    /// A named curve, as listed by AnimationCurves.
    /// </summary>
    [Serializable]
    public class CurveInfo
    {
        public string name;
        public AnimationCurve curve;
    }
}
