// Stand-in for UnityEngine's AudioClip and AudioSource: playback state on the simulated clock; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        /// <summary>Length in seconds (default 1); settable so a host can give a clip its real length.</summary>
        public float length { get; set; } = 1f;

        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 2;
        public int samples => (int)(length * frequency);

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency, channels = channels, frequency = frequency };
        }
    }

    public partial class AudioSource : Behaviour
    {
        private bool m_Playing;
        private bool m_Paused;
        private float m_StartTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;

        /// <summary>Clips given to PlayOneShot, with their volume scale, in order.</summary>
        public readonly List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();

        /// <summary>True from Play until Stop or, when not looping, until the clip's length has elapsed.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || clip == null)
                {
                    return false;
                }
                if (Time.time < m_StartTime)
                {
                    return true;
                }
                return loop || Time.time - m_StartTime < clip.length / System.Math.Max(0.01f, System.Math.Abs(pitch));
            }
        }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get
            {
                if (!isPlaying || clip == null || Time.time < m_StartTime)
                {
                    return 0f;
                }
                float t = (Time.time - m_StartTime) * pitch;
                return loop && clip.length > 0f ? t % clip.length : t;
            }
            set { m_StartTime = Time.time - value / System.Math.Max(0.01f, pitch); }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.time;
        }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.time + delay;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            m_Paused = true;
        }

        public void UnPause()
        {
            m_Paused = false;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            oneShots.Add(new KeyValuePair<AudioClip, float>(clip, volumeScale));
        }
    }

    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
