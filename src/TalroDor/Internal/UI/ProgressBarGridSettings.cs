/*
 * A ScriptableObject asset, created from the AA menu, that holds five colours for the grid
 * progress view. Its INIT sets the asset itself as the static _instance.
 */
using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Colours of the grid progress view.
    /// </summary>
    [CreateAssetMenu(fileName = "ProgressBarGridSettings", menuName = "AA/ProgressBarGridSettings")]
    public class ProgressBarGridSettings : SOSingleton<ProgressBarGridSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }

        /// <summary>
        /// These defaults only fill a newly created asset. Values saved in the asset replace them.
        /// </summary>
        public Color colorLineBackground = Color.gray;
        public Color colorCircleStart = Color.white;
        public Color colorCircleOutlineStart = Color.white;
        public Color colorCircle = Color.blue;
        public Color colorCircleOutline = Color.white;
    }
}
