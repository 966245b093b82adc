// Stand-in for Unity's audio (engine; not rebuilt): UnityEngine.AudioClip and AudioSource. No sound is made; a source keeps
// its settings and play state, and its playback time follows Time.time.
namespace UnityEngine
{
    // Blank, as the placeholder clips are: no samples and no length, so a source plays one until it is stopped.
    public sealed class AudioClip : Object
    {
        AudioClip()
        {
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1f;
        bool m_Playing;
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

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public float time
        {
            get { return m_Playing ? m_Position + (Time.time - m_Since) : m_Position; }
            set
            {
                m_Position = Mathf.Max(0f, value);
                m_Since = Time.time;
            }
        }

        // Plays from the present time (0 after Stop; where `time` was set otherwise).
        public void Play()
        {
            if (!clip)
            {
                return;
            }
            m_Position = time;
            m_Since = Time.time;
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Position = 0f;
        }

        // Fire and forget: does not change the source's clip, time or play state.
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
