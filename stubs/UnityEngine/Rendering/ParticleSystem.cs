// Stand-in for UnityEngine.ParticleSystem (the Unity engine is not available here): nothing is
// simulated nor drawn; the settings the code changes are kept. Its modules are views on the
// system, as in the engine: setting a module's value changes the system.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem m_System;

            public float rateOverTimeMultiplier
            {
                get { return m_System.m_RateOverTimeMultiplier; }
                set { m_System.m_RateOverTimeMultiplier = value; }
            }
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
        }

        [SerializeField] float m_RateOverTimeMultiplier = 10f;
        public float gravityModifier;
        public float playbackSpeed = 1f;

        public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }

        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Stop(bool withChildren) { }
        public void Clear(bool withChildren) { }
        public void Emit(EmitParams emitParams, int count) { }
    }
}
