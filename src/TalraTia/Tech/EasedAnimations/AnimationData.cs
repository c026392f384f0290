/*
 * Holds the settings for an eased animation as an asset created from the editor menu. They cover
 * per-channel data for position, rotation, scale and alpha, a constant rotation, timing values and
 * a loop flag, plus a percentage field that Reset zeroes.
 */
namespace TalraTia.Tech.EasedAnimations
{
    using System;
    using UnityEngine;

    [CreateAssetMenu(fileName = "New Animation Data", menuName = "TalraTia/Eased Animation/New Animation Data")]
    public class AnimationData : ScriptableObject
    {
        public Vector3Data position = new Vector3Data();
        public Vector3Data rotation = new Vector3Data();
        public Vector3Data scale = new Vector3Data();
        public FloatData alpha = new FloatData();
        public RotateData rotate = new RotateData();
        public float duration = 1;
        public float beforeDelay;
        public float afterDelay;
        public bool loop;
        public float percentage;

        /// <summary>
        /// Only percentage is cleared; all other settings stay as they were set.
        /// </summary>
        public void Reset()
        {
            percentage = 0;
        }
    }

    [Serializable()]
    public class FloatData
    {
        public bool toggle;
        public int methodChoice;
        public AnimationCurve curve;
        public float startValue;
        public float endValue;
        public float multiplier = 1;
    }

    [Serializable()]
    public class RotateData
    {
        public bool toggle;
        public Vector3 rotate;
        public float multiplier = 1f;
    }

    /// <summary>
    /// Each vector channel has a combined xyz entry and separate per-axis entries, and each of
    /// these has its own toggle.
    /// </summary>
    [Serializable()]
    public class Vector3Data
    {
        public bool toggle;
        public FloatData xyzData = new FloatData();
        public FloatData xData = new FloatData();
        public FloatData yData = new FloatData();
        public FloatData zData = new FloatData();
    }
}
