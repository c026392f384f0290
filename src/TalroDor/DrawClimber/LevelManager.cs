using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// The level lists of the game.
    /// </summary>
    [CreateAssetMenu(fileName = "LevelManager", menuName = "DRAW_CLIMBER/LevelManager")]
    public class LevelManager : LevelManagerInterface
    {
    }
}
