// Stand-in for UnityEngine.AudioSource, AudioClip and UnityEngine.Video.VideoPlayer (the Unity
// engine is not available here): nothing is heard or decoded, state only. A VideoPlayer is never
// prepared and has no texture.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A clip of lengthSamples samples played at frequency samples a second.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public string url = "";

        public Texture texture { get { return null; } }
        public bool isPrepared { get { return false; } }
    }
}

