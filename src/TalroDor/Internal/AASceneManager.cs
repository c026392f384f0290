using UnityEngine;
using UnityEngine.SceneManagement;

namespace TalroDor.Internal
{
    /// <summary>
    /// Scene loads by build index: the first scene, the one after the active scene, or the active
    /// scene again.
    /// </summary>
    public static class AASceneManager
    {
        public static void LoadFirstScene()
        {
            SceneManager.LoadScene(0);
        }

        public static AsyncOperation LoadNextScene()
        {
            return SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
        }

        public static AsyncOperation ReLoadScene()
        {
            return SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
