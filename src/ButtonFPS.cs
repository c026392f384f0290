/*
 * Toggles a saved 0/1 preference and restarts the game. The preference also decides whether
 * mButtonHide is shown. Each click disables the button, and it is enabled again through the global
 * task queue after the next scene load.
 */
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class ButtonFPS : MonoBehaviour
{
    public GameObject mButtonHide;
    void Start()
    {
        GlobalTaskQueue.AddTask(new GlobalTaskQueue.DelegateTask(delegate()
        {
            SetButtonHide();
        }), 1, "");
        SceneManager.sceneLoaded += OnsceneLoaded;
    }
    void OnsceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        GlobalTaskQueue.AddTask(new GlobalTaskQueue.DelegateTask(delegate ()
        {
            GetComponentInChildren<Button>().interactable = true;
        }), 1, "");
    }
    void OnGUI()
    {
    }
    public void OnClickButton()
    {
        // The button stays disabled until a scene load enables it again, so repeated clicks can't
        // toggle the flag twice during one restart.
        GetComponentInChildren<Button>().interactable = false;
        string key = "oldDeviceInPrefs";
        // Flips the stored flag: 1 becomes 0, and 0 or any other value becomes 1.
        int value = PlayerPrefs.GetInt(key, 0) == 1 ? 0 : 1;
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        SetButtonHide();
        ButtonBackInGame.Instance.RestGame();
    }
    // Update is called once per frame
    void Update()
    {
    }
    void SetButtonHide()
    {
        // mButtonHide is shown only while the flag is 0, which is also the default when nothing is
        // saved.
        mButtonHide.SetActive(PlayerPrefs.GetInt("oldDeviceInPrefs", 0) == 0);
    }
}
