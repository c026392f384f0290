/*
 * Keeps this object alive across scene loads and exposes its AudioSource through static Play and
 * Stop calls for background music.
 */
using UnityEngine;

public class BGMAudio : MonoBehaviour
{
    static AudioSource bgm;
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        bgm = GetComponent<AudioSource>();
    }

    public static void Play()
    {
        // bgm is set in Start, so Play and Stop only work after that has run.
        bgm.Play();
    }

    public static void Stop()
    {
        bgm.Stop();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
