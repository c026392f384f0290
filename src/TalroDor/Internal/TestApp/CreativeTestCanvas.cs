using UnityEngine;

namespace TalroDor.Internal.TestApp
{
    /// <summary>
    /// Canvas of the creative test app, made from the Resources prefab "Canvas Creative Test App" on
    /// first use; the last one awake is Instance.
    /// </summary>
    public class CreativeTestCanvas : MonoBehaviour
    {
        public static CreativeTestCanvas Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Opens the canvas again after it was switched off.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
        }
    }
}
