using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalraTia.Tech.ChestRoom;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// A chest-room key on the track. The racer that runs into it (a trigger contact with the
    /// "Player" tag) collects it: the key is counted for the current level, then disappears.
    /// </summary>
    public class KeyCollectable : MonoBehaviour
    {
        [SerializeField] CurrentLevel currentLevel;

        private bool isCollected;

        /// <summary>
        /// Puts the key under _parent, keeping it at the world position _position.
        /// </summary>
        public KeyCollectable Init(Transform _parent, Vector3 _position)
        {
            transform.SetParent(_parent, true);
            transform.position = _position;
            return this;
        }

        void OnTriggerEnter(Collider other)
        {
            // Several colliders of the racer may enter in the same frame; the key counts once.
            if (isCollected || !other.CompareTag("Player"))
                return;

            isCollected = true;
            ChestRoomKeysManager.Instance.ComputeKeyCollected(currentLevel.currentLevel);
            HapticHelper.Success();
            Destroy(gameObject);
        }
    }
}
