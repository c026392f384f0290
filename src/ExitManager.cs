/*
 * Survives scene loads and, when Escape is pressed, opens the exit_game ad for players who are not
 * premium.
 */
using UnityEngine;
using Obdatec;
using Wb.Extend;
public class ExitManager : MonoBehaviour
{
    public GameObject QuitPanel;
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Premium players get no exit ad, so Escape does nothing for them.
            if (CyveBex.IsPremium())
            {
                return;
            }
            MonoSingleton<ADManager, ADBase>.Instance.OpenAd("exit_game", null);
        }

    }
}
