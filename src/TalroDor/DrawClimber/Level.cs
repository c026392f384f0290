using TalroDor.Internal;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// One racer's track of a level: where the racer starts, and the bounds past which it is put
    /// back at its last checkpoint.
    /// </summary>
    public class Level : LevelInterface
    {
        [SerializeField] private Transform startPosition;
        /// <summary>
        /// Where a chest-room key lies on the track when one is due; none without it.
        /// </summary>
        public Transform keyPosition;

        public float gameOverPositionY = -20f;
        public float gameOverPositionXMin = -20f;
        public float gameOverPositionXMax = 1000f;

        /// <summary>
        /// Whether the racer on this track is the player, the drawn racer.
        /// </summary>
        public bool GetIsPlayer()
        {
            return GetComponentInChildren<Player>(true) != null;
        }

        public Vector3 GetPositionAtStart()
        {
            return startPosition.position;
        }
    }
}
