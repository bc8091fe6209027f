// Stand-in for Unity's UnityEngine.ParticleSystem (headless: no particles are simulated; play state, emission settings and emitted counts are kept).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool playing;
        bool emissionEnabled = true;
        MinMaxCurve emissionRate = new MinMaxCurve(10f);

        public int maxParticles { get; set; } = 1000;

        // Particles never die without a simulation, so the count only grows (up to maxParticles)
        // until Clear.
        public int particleCount { get; private set; }

        // Stand-in record (not Unity API): all particles ever asked for through Emit.
        public int totalEmitted { get; private set; }

        public bool isPlaying { get { return playing; } }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            SetPlaying(true, withChildren);
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            SetPlaying(false, withChildren);
        }

        public void Clear()
        {
            particleCount = 0;
        }

        public void Emit(int count)
        {
            totalEmitted += count;
            particleCount = Mathf.Min(particleCount + count, maxParticles);
        }

        void SetPlaying(bool value, bool withChildren)
        {
            playing = value;
            if (withChildren)
            {
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
                {
                    ps.playing = value;
                }
            }
        }

        // A view onto its system: setting a property on a copy changes the system, as in Unity.
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }

            public MinMaxCurve rateOverTime
            {
                get { return system.emissionRate; }
                set { system.emissionRate = value; }
            }

            public MinMaxCurve rate
            {
                get { return rateOverTime; }
                set { rateOverTime = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }
    }
}
