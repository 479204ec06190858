// Stand-in for UnityEngine's AudioClip and AudioSource: playback state on the simulated clock; nothing is heard.
namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        /// <summary>Length in seconds (default 1); settable so a host can give a clip its real length.</summary>
        public float length { get; set; } = 1f;
    }

    public partial class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_StartTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        /// <summary>True from Play until Stop or, when not looping, until the clip's length has elapsed.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null)
                {
                    return false;
                }
                if (Time.time < m_StartTime)
                {
                    return true;
                }
                return loop || Time.time - m_StartTime < clip.length;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_StartTime = Time.time + delay;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
