using System.Collections;
using UnityEngine;

namespace TalroDor.Internal.Sound
{
    /// <summary>
    /// A pooled sound: it plays when spawned and goes back to its pool when its clip is over.
    /// </summary>
    public class AAAudioSource : PooledPrefabMonobehavior
    {
        AudioSource audioSource;

        void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        public override void OnSpawned()
        {
            audioSource.Play();
            StartCoroutine(ReturnWhenDone());
        }

        IEnumerator ReturnWhenDone()
        {
            yield return new WaitForSecondsRealtime(audioSource.clip ? audioSource.clip.length : 0f);
            ReturnToPool();
        }
    }
}
