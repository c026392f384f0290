/*
 * Stops a UI element from being left mid-tween across scene changes: on each scene load or unload
 * it kills DOTween tweens on the cached RectTransform and Transform and restores the cached local
 * scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TalroDor.Internal {
    public class ResetMenuManagerElementSceneLoaded : MonoBehaviour {
        public RectTransform rect;
        public Transform t;
        public Vector3 scale;

        /// <summary>
        /// Runs only from the Inspector context menu, so the serialized references and scale must
        /// be filled in before play.
        /// </summary>
        [ContextMenu ("DO AWAKE")]
        private void DOAwake () {
            rect = GetComponent<RectTransform> ();
            t = transform;
            scale = transform.localScale;
        }

        private void Start () {
            SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
            SceneManager.sceneUnloaded += SceneManagerOnSceneUnloaded;

        }

        private void SceneManagerOnSceneLoaded (Scene arg0, LoadSceneMode arg1) {
            rect.DOKill ();
            t.DOKill ();
            transform.localScale = scale;
        }

        private void SceneManagerOnSceneUnloaded (Scene arg0) {
            rect.DOKill ();
            t.DOKill ();
            transform.localScale = scale;
        }

        private void OnDestroy () {
            SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
            SceneManager.sceneUnloaded -= SceneManagerOnSceneUnloaded;
        }
    }

}
