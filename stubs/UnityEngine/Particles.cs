// Stand-in for Unity's UnityEngine.ParticleSystem with its TrailModule and MinMaxGradient (engine; not rebuilt).
// No particles are drawn; the system keeps its play state, and starts playing on OnEnable (Unity's playOnAwake default).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool m_Playing;

        // Nothing is drawn, so the trail colour is not kept.
        public struct TrailModule
        {
            public MinMaxGradient colorOverLifetime
            {
                set { }
            }
        }

        public struct MinMaxGradient
        {
            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient();
            }
        }

        public TrailModule trails
        {
            get { return new TrailModule(); }
        }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        // With its children, as Unity's Play() and Stop().
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.m_Playing = true;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.m_Playing = false;
            }
        }

        // Nothing counts the particles emitted.
        public void Emit(int count)
        {
        }

        void OnEnable()
        {
            m_Playing = true;
        }

        void OnDisable()
        {
            m_Playing = false;
        }
    }
}
