/*
 * Awake stores this object's ParticleSystem and its playback speed in static fields, so the last
 * instance to wake wins. Without a ParticleSystem on the same object, reading its speed throws.
 */
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal
{
    public class ParticleBackgroundLogic : MonoBehaviour
    {
        public static  ParticleBackgroundLogic instance;

        public static ParticleSystem particle;
        
        public static float playbackSpeed;
        public static float emissionRate;

        [SerializeField] public float playbackSpeed_default = 0.5f;
        [SerializeField] public float playbackSpeed_speed = 3;
        [SerializeField] public float emissionRate_default = 10;
        [SerializeField] public float emissionRate_speed = 30;

        public Vector3 scaleParticleBackground =  new Vector3(1, 1, 1);

        private void Awake()
        {
            particle = GetComponent<ParticleSystem>();

            playbackSpeed = particle.playbackSpeed;
            instance = this;
        }

    }
}
