using System;

namespace TalroDor.Internal.Settings.Editor
{
    /// <summary>
    /// A cohort forced for debugging; while one is set, it replaces the player's A/B group.
    /// </summary>
    [Serializable]
    public class AADebugForcedCohort
    {
        public string forcedCohort = "";

        public bool IsDebugCohort()
        {
            return !string.IsNullOrEmpty(forcedCohort);
        }

        public string GetCohort()
        {
            return forcedCohort;
        }

        public void UpdateForceCohort(string cohort)
        {
            forcedCohort = cohort;
        }
    }
}
