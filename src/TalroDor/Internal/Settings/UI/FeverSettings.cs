/*
 * Tuning asset for a fever meter: fill added per increment, fill and drain speeds, the delay
 * before draining starts, a trigger threshold and a small starting value, plus sprites and colours
 * for the bar and the button.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(menuName = "AA/Fever Settings", fileName = "FeverSettings")]
    public class FeverSettings : SOSingleton<FeverSettings> 
    {
        public override void INIT()
        {
            _instance = this;
        }

        public float incrementalValue = .25f;
        public float incrementalSmoothSpeed = 1f;
        [Header("Decremental speed in seconds")]public float decrementalSpeed = 0.1f;
        public float decrementalSpeedAcceleration = 0.1f;
        [Header("time stamp after increment, to start decrement")]
        public float timeStamp = .5f;
        [Header("in seconds")] public float fadeSpeed = .25f;

        public float acceptableValueToTriggerFever = .95f;

        public float giveALittleBitFeverAt0 = .1f;

        public Sprite gradientFever;
        public Sprite feverIcon;

        public Color feverBarBack = Color.white;
        public Color feverBarBorder = Color.black;
        public Color feverBarTextColor = Color.white;
        public Color feverButtonBorderColor = Color.black;
        public Color feverButtonBackColor = Color.white;
        public Color feverButtonRayonColor = Color.white;
        public Color feverButtonIconColor = Color.yellow;

        public bool triggerFeverWithButton;

        /// <summary>
        /// Lives on the shared asset, so every user of instance reads and writes the same value; in
        /// the Editor, changes made to an asset during Play Mode remain afterwards.
        /// </summary>
        public float currentValue;
    }
}
