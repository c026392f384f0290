/*
 * ScriptableObject singleton with display options for the progress bar icon: sprite, colors, text
 * visibility, scaling and star settings. INIT registers this asset as the shared instance.
 */
using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    [CreateAssetMenu(fileName = "ProgressBarIconSettings", menuName = "AA/ProgressBarIconSettings")]
    public class ProgressBarIconSettings : SOSingleton<ProgressBarIconSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }

        public bool showIcon = true;

        public Sprite spriteBarIcon;

        public bool showTextProgression = true;

        public Color colorBarIconSpriteColor = Color.white;

        public Color colorBarIconOutline = Color.white;

        public Color colorBarIconBack = Color.yellow;

        public Color colorBarIconMain = Color.blue;

        [Header("stars")] public bool useStars = true;

        public bool weLoseStars = true;

        /// <summary>
        /// By default the thresholds rise from 0.5 to 0.7 to 0.9, so each further star needs a
        /// larger value.
        /// </summary>
        public float stars1Value = .5f;

        public float stars2Value = .7f;

        public float stars3Value = .9f;

        public bool scaleIcon;
    }
}
