using System;
using System.Collections.Generic;
using TalroDor.Internal;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// A named list of levels: the regular ones, the bonus ones played at the bonus frequency, and
    /// the order they come in the game.
    /// </summary>
    [Serializable]
    public class LEVELS
    {
        public List<LevelInterface> levels = new List<LevelInterface>();
        public List<LevelInterface> levelBonus = new List<LevelInterface>();
        public List<LevelInGame> REAL_LEVEL_LIST_IN_GAME = new List<LevelInGame>();

        [Serializable]
        public class LevelInGame
        {
            public LevelInterface level;
        }
    }
}
