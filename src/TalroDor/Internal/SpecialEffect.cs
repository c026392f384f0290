/*
 * Deactivates its object on enable when the shared old-device flag is true; with no flag assigned,
 * Awake disables the component instead.
 */
using UnityEngine;

namespace TalroDor.Internal {
    public class SpecialEffect : MonoBehaviour {

        [SerializeField]
        private GlobalBool isOldDevice;

        private void Awake () {
            if (isOldDevice == null) {
                enabled = false;
            }
        }
        private void OnEnable () {
            if (isOldDevice.value) {
                gameObject.SetActive (false);
            }
        }
    }
}
