// Stand-in of Unity's built-in audio (AudioSource, AudioClip): silent; a source plays from Play until Stop or until its clip's length has passed.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

    }

    public class AudioSource : Behaviour
    {
        bool m_Playing;
        bool m_Paused;
        float m_StartTime;
        float m_Offset;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        float Elapsed { get { return m_Offset + (m_Paused ? 0f : (Time.time - m_StartTime) * Mathf.Abs(pitch)); } }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused) return false;
                if (!loop && clip != null && clip.length > 0f && Elapsed >= clip.length) m_Playing = false;
                return m_Playing;
            }
        }

        public float time
        {
            get
            {
                if (!m_Playing) return 0f;
                float t = Elapsed;
                return clip != null && clip.length > 0f && loop ? t % clip.length : t;
            }
            set
            {
                m_Offset = value;
                m_StartTime = Time.time;
            }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_Paused = false;
            m_Offset = 0f;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            m_Offset = Elapsed;
            m_Paused = true;
        }

        /// <summary>
        /// Unlike Unity, which plays the clip once through this source, this stub does nothing, and
        /// isPlaying stays unchanged.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }
}
