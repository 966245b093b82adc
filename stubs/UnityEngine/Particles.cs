// Stand-in for Unity's UnityEngine.ParticleSystem with its MainModule, TrailModule and MinMaxGradient (engine; not rebuilt).
// No particles are drawn; the system keeps its play state (time from Time.time; playOnAwake starts it on OnEnable), emitted
// count and module values.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        float m_PlayStart;
        float m_Duration = 5f;
        bool m_Loop = true;
        bool m_PlayOnAwake = true;
        MinMaxGradient m_TrailColorOverLifetime = new MinMaxGradient(Color.white);
        int m_Emitted;

        // Modules are views onto their system, as in Unity: setting a property on a copy changes the system.
        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration
            {
                get { return m_System.m_Duration; }
                set { m_System.m_Duration = value; }
            }

            public bool loop
            {
                get { return m_System.m_Loop; }
                set { m_System.m_Loop = value; }
            }

            public bool playOnAwake
            {
                get { return m_System.m_PlayOnAwake; }
                set { m_System.m_PlayOnAwake = value; }
            }
        }

        public struct TrailModule
        {
            readonly ParticleSystem m_System;

            internal TrailModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxGradient colorOverLifetime
            {
                get { return m_System.m_TrailColorOverLifetime; }
                set { m_System.m_TrailColorOverLifetime = value; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public TrailModule trails
        {
            get { return new TrailModule(this); }
        }

        // A system that does not loop stops playing once its duration has passed.
        public bool isPlaying
        {
            get
            {
                if (m_Playing && !m_Loop && Time.time - m_PlayStart >= m_Duration)
                {
                    m_Playing = false;
                }
                return m_Playing;
            }
        }

        public float time
        {
            get
            {
                if (!isPlaying)
                {
                    return 0f;
                }
                float t = Time.time - m_PlayStart;
                return m_Loop && m_Duration > 0f ? t % m_Duration : t;
            }
        }

        // Particles emitted by Emit since the last Clear.
        public int particleCount
        {
            get { return m_Emitted; }
        }

        IEnumerable<ParticleSystem> WithChildren(bool withChildren)
        {
            if (!withChildren)
            {
                return new[] { this };
            }
            return GetComponentsInChildren<ParticleSystem>();
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in WithChildren(withChildren))
            {
                if (!ps.isPlaying)
                {
                    ps.m_Playing = true;
                    ps.m_PlayStart = Time.time;
                }
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in WithChildren(withChildren))
            {
                ps.m_Playing = false;
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem ps in WithChildren(withChildren))
            {
                ps.m_Emitted = 0;
            }
        }

        public void Emit(int count)
        {
            m_Emitted += count;
        }

        void OnEnable()
        {
            if (m_PlayOnAwake)
            {
                Play(false);
            }
        }

        void OnDisable()
        {
            m_Playing = false;
            m_Emitted = 0;
        }
    }
}
