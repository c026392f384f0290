/*
 * Button that toggles a night-mode flag kept in PlayerPrefs through PlayerPrefsX. The flag is
 * static, so every instance reads the same stored value, and each click flips it and refreshes
 * both images.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TalroDor.SloMoBoy
{
    public class ButtonNightMode : MonoBehaviour
    {
        /// <summary>
        /// Every read and write goes to storage under the key "isNightMode", and the flag is false
        /// until it is first set.
        /// </summary>
        public static bool isNightMode {
            get {
                return PlayerPrefsX.GetBool("isNightMode", false);
            }
            set {
                PlayerPrefsX.SetBool("isNightMode", value);
            }
        }

        public GameObject imageNight;
        public GameObject imageSun;

        void Start()
        {
            UpdateImages();
        }

        void UpdateImages()
        {
            // imageNight is shown while night mode is off, and imageSun while it is on.
            this.imageNight.SetActive(!isNightMode);
            this.imageSun.SetActive(isNightMode);
        }

        /// <summary>
        /// Switches the stored value and shows its images.
        /// </summary>
        public void OnClickedNightMode()
        {
            isNightMode = !isNightMode;
            this.UpdateImages();
        }
    }
}
