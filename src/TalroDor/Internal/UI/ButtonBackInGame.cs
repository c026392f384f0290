using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Back-to-game button of the in-game settings; the last one awake is Instance.
    /// </summary>
    public class ButtonBackInGame : MonoBehaviour
    {
        public static ButtonBackInGame Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Reloads the level scene, so a changed setting (such as the old-device flag) is read
        /// again.
        /// </summary>
        public void RestGame()
        {
            AASceneManager.ReLoadScene();
        }
    }
}
