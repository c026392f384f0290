/*
 * As soon as it awakes, loads the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FakeScene : MonoBehaviour
{
    void Awake()
    {
        SceneManager.LoadScene(0);
    }
}
