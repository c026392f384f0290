/*
 * Emits particle bursts at a list of positions, with one medium haptic pulse per call and a break
 * sound per position once the game has started. The coroutine spreads the work over frames and is
 * stopped when the object is disabled or destroyed.
 */
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.Sound;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class ParticleArmPartDestroyed : AAMonoBehaviour
    {
        [SerializeField]
        GlobalBool   gameHasStaretd;
        [SerializeField]
        ParticleSystem particle;

        ParticleSystem.EmitParams emitParams;

        private void Awake()
        {
            emitParams = new ParticleSystem.EmitParams();
        }

        public void OnDestryArmPart(List<Vector3> positions)
        {
            HapticHelper.MediumImpact();
            StartCoroutine(COSpawnParticle(positions));
        }

        System.Collections.IEnumerator COSpawnParticle(List<Vector3> positions)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                emitParams.position = positions[i];
                // Integer Random.Range excludes the maximum, so each position gets 2 to 4
                // particles.
                particle.Emit(emitParams, Random.Range(2,5));
                if (gameHasStaretd.value) 
                    SoundManager.PlayFX("SOUND BREAK LEG");
                // Only early indices wait a frame: if the value is 40, positions 0 to 9 each wait
                // one frame and the rest emit in the same frame.
                if (i < AARandom.GetRandom100("ARMS_DESTRUCTION") / 4)
                    yield return null;
            }
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
