/*
 * Stands in for phone haptics inside the Unity editor by playing one audio clip at different
 * pitches and volumes. A single component stores itself in a static field during Awake and
 * survives scene loads. Outside the editor it destroys its own GameObject, so the static methods
 * find no instance and do nothing. Each static method sets the shared AudioSource pitch and then
 * calls PlayOneShot. Success, Failure and Warning also queue two more plays through DOTween
 * delayed calls that run on unscaled time.
 */
namespace TalroDor.Internal
{
    using DG.Tweening;
    using UnityEngine;

    public class HapticEditorSoundHelper : MonoBehaviour
    {
        public AudioSource audioSource;
        public AudioClip clip;
        /// <summary>
        /// Set only by Awake in the editor; if several copies wake, the last one to run Awake is
        /// the one used.
        /// </summary>
        static HapticEditorSoundHelper instance;
        void Awake()
        {

            if (!Application.isEditor)
            {
                // Returning here leaves instance unset in builds, which keeps every static method
                // silent.
                GameObject.Destroy(gameObject);
                return;
            }
            // Keeps the sound source alive across scene loads, so sounds still play after a level
            // reload.
            DontDestroyOnLoad(gameObject);
            instance = this;
        }

        public static void HeavyImpact()
        {
            // Plays only in the editor, where an instance exists; outside it nothing plays.
            if (Application.isEditor && instance)
            {
                instance.audioSource.pitch = 1f;
                instance.audioSource.PlayOneShot(instance.clip, 1f);
            }
        }
        public static void MediumImpact()
        {
            if (Application.isEditor && instance)
            {
                // Pitch ladder across the impact methods: heavy 1, medium 1.5, light 2, selection
                // 3 at half volume.
                instance.audioSource.pitch = 1.5f;
                instance.audioSource.PlayOneShot(instance.clip, 1f);
            }
        }
        public static void LightImpact()
        {
            if (Application.isEditor && instance)
            {
                instance.audioSource.pitch = 2f;
                instance.audioSource.PlayOneShot(instance.clip, 1f);
            }
        }
        public static void Selection()
        {
            if (Application.isEditor && instance)
            {
                instance.audioSource.pitch = 3f;
                instance.audioSource.PlayOneShot(instance.clip, 0.5f);
            }
        }
        public static void Success()
        {
            if (Application.isEditor && instance)
            {
                instance.audioSource.pitch = 1f;
                instance.audioSource.PlayOneShot(instance.clip, 1f);

                // Success pattern: pitch 1 at once, then pitch 1 at 0.2 s and pitch 1.5 at 0.4 s.
                for (int i = 0; i < 2; i++)
                {
                    // Copies i so each closure keeps its own value; capturing the loop variable
                    // would leave both callbacks reading i after the loop, which is 2.
                    int step = i;
                    DOVirtual.DelayedCall(0.2f + 0.2f * i, () =>
                    {
                        instance.audioSource.pitch = 1f + step * 0.5f;
                        instance.audioSource.PlayOneShot(instance.clip, 1f);
                    }).SetUpdate(true);
                }
            }
        }
        public static void Failure()
        {

            if (Application.isEditor && instance)
            {
                instance.audioSource.pitch = 3f;
                instance.audioSource.PlayOneShot(instance.clip, 1f);

                // Failure pattern falls in pitch: 3 at once, then 3 at 0.1 s and 2.5 at 0.2 s.
                for (int i = 0; i < 2; i++)
                {
                    int step = i;
                    DOVirtual.DelayedCall(0.1f + 0.1f * i, () =>
                    {
                        instance.audioSource.pitch = 3f - step * 0.5f;
                        instance.audioSource.PlayOneShot(instance.clip, 1f);
                    }).SetUpdate(true);
                }
            }
        }
        public static void Warning()
        {
            if (Application.isEditor && instance)
            {
                instance.audioSource.pitch = 1f;
                instance.audioSource.PlayOneShot(instance.clip, 0.25f);

                for (int i = 0; i < 2; i++)
                {
                    int step = i;
                    DOVirtual.DelayedCall(0.1f + 0.1f * i, () =>
                    {
                        // Integer arithmetic: step 0 gives pitch 1 at 0.1 s and step 1 gives pitch
                        // 2 at 0.2 s, all at quarter volume.
                        instance.audioSource.pitch = 1 + step % 2;
                        instance.audioSource.PlayOneShot(instance.clip, 0.25f);
                    }).SetUpdate(true);
                }
            }
        }
    }
}
