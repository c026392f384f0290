using TalroDor.Internal.Settings;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Chooses the end-of-level sequence from ABTestHandler's ENDGAME_* switches.
    /// </summary>
    public static class EndGameSelector
    {
        /// <summary>
        /// ENDGAME_ALL takes the three sequences in turn, level after level; otherwise the first
        /// switch on among chest, jump and podium wins. None until ABTestHandler is published (and
        /// after it is destroyed), so a racer stopped then stops at the line.
        /// </summary>
        public static EndGameType GetCurrentEnding()
        {
            ABTestHandler abTest = ABTestHandler.instance;
            if (abTest == null)
                return EndGameType.None;

            if (abTest.ENDGAME_ALL)
            {
                int level = CurrentLevel.instance != null ? CurrentLevel.instance.currentLevel : 1;
                return (EndGameType)(1 + (level - 1) % 3);
            }
            if (abTest.ENDGAME_CHEST)
                return EndGameType.Chest;
            if (abTest.ENDGAME_JUMP)
                return EndGameType.Jump;
            if (abTest.ENDGAME_PODIUM)
                return EndGameType.Podium;
            return EndGameType.None;
        }
    }
}
