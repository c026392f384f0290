/*
 * Keeps a canvas overlay until the loading animation starts, then fades it out and destroys it. It
 * also counts active-scene changes and stops listening after the second one.
 */
using TalroDor.Internal;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Hack de un destello en el run de proceso después de cargar un run en  escena.
/// </summary>
public class CanvasFixBlueBackgroundShopAtRun : MonoBehaviour
{
    int sceneCount;

    private void Start()
    {
        SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged;
    }

    private void SceneManagerOnactiveSceneChanged(Scene arg0, Scene arg1)
    {
        sceneCount++;
        if (sceneCount>=2)
        {
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
        }
    }

    public void OnUILoadingAnimStart()
    {
        // Unsubscribes before destruction, since the static scene event would otherwise still
        // reference this component.
        SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
        GetComponent<CanvasGroup>().DOFade(0, 0.15f).SetUpdate(ignoreTimeScale: true).SetEase(Ease.Linear).
            OnComplete(() =>
            {
                 Destroy(gameObject);
            });
    }
}
