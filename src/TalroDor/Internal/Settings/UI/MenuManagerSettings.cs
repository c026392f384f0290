/*
 * Menu and progression-UI settings. PROGRESSION_BAR_TYPE chooses which of the progress-bar setting
 * groups applies, and the IS_ properties expose that choice. The asset also holds colours for the
 * level text, the score text and bonus levels.
 */
using TalroDor.Internal.UI;
using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "_____________MenuManagerSettings", menuName = "AA/MenuManagerSettings")]
    public class MenuManagerSettings : SOSingleton<MenuManagerSettings>
    {
        public PROGRESSION_BAR_TYPE PROGRESSION_BAR_TYPE;

        public Color loadingPageBackgroundColor = Color.blue;

        /// <summary>
        /// Both flags call Resources.Load on every read; if no GlobalBool exists at the path, Load
        /// returns null and .value throws a NullReferenceException.
        /// </summary>
        private bool _displayTextLevel =>
            Resources.Load<GlobalBool>("MenuManager/Global Varialbles/Display Text Level").value;

        public bool _displayTextScore =>
            Resources.Load<GlobalBool>("MenuManager/Global Varialbles/Display Text Score").value;

        public bool showProgressionWhenGameHasStarted = true;

        public Color textLevelColor = Color.white;
        public Color textScoreColor = Color.white;

        public Color bonusLevelBandeauColor = Color.magenta;

        public Color bonusLevelProgressionBackColor = Color.blue;
        public Color bonusLevelProgressionFillColor = Color.magenta;

        public bool IS_BAR => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR;
        public bool IS_BAR_ICON => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR_ICON;
        public bool IS_GRID => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.GRIDS;
        bool _showProgressBarSettings => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR;
        bool _showProgressBarGridSettings => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.GRIDS;
        bool _showProgressBarIconSettings => PROGRESSION_BAR_TYPE == PROGRESSION_BAR_TYPE.BAR_ICON;
        /// <summary>
        /// Grid bonus settings apply with the BAR_ICON type, not with GRIDS.
        /// </summary>
        bool _showGridBonusSettings => _showProgressBarIconSettings;

        public ProgressBarSettings progressBarSettings;
        public ProgressBarGridSettings progressBarGridSettings;
        public ProgressBarIconSettings progressBarIconSettings;
        public GridBonusSettings gridBonusSettings;
        public  ITextScoreInGame textScoreInGameUiPrefab;
        public override void INIT()
        {
            _instance = this;
        }
    }
}
