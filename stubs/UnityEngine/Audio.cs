// Stand-in for Unity's audio (engine; not rebuilt): UnityEngine.AudioClip and AudioSource. No sound is made; a source keeps
// its settings and play state, and its playback time follows Time.time.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip()
        {
        }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        // Seconds; 0 when the length is unknown (such a clip plays on until stopped).
        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1f;
        float m_Pitch = 1f;
        bool m_Playing;
        bool m_Paused;
        // Playback position at m_Since (Time.time); the position moves on from there while playing.
        float m_Position;
        float m_Since;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = Mathf.Clamp(value, -3f, 3f); }
        }

        // Brings the position up to now; a clip that is not looped stops at its end.
        void Advance()
        {
            if (!m_Playing || m_Paused)
            {
                return;
            }
            float now = Time.time;
            float position = m_Position + (now - m_Since) * m_Pitch;
            m_Since = now;
            float length = clip ? clip.length : 0f;
            if (length > 0f && position >= length)
            {
                if (loop)
                {
                    position %= length;
                }
                else
                {
                    m_Playing = false;
                    position = 0f;
                }
            }
            m_Position = position;
        }

        public bool isPlaying
        {
            get
            {
                Advance();
                return m_Playing && !m_Paused;
            }
        }

        public float time
        {
            get
            {
                Advance();
                return m_Position;
            }
            set
            {
                Advance();
                m_Position = Mathf.Max(0f, value);
                m_Since = Time.time;
            }
        }

        // Plays from the present time (0 after Stop or the clip's end; where `time` was set otherwise).
        public void Play()
        {
            Advance();
            if (!clip)
            {
                return;
            }
            m_Playing = true;
            m_Paused = false;
            m_Since = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Position = 0f;
        }

        public void Pause()
        {
            Advance();
            m_Paused = true;
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Paused = false;
                m_Since = Time.time;
            }
        }

        // Fire and forget: does not change the source's clip, time or play state.
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        void OnEnable()
        {
            if (playOnAwake && clip)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
