// Stand-in for UnityEngine's ParticleSystem: playing state on the simulated clock; nothing is emitted.
namespace UnityEngine
{
    public sealed partial class ParticleSystem : Component
    {
        private bool m_Playing;
        private float m_StartTime;

        /// <summary>Seconds one cycle lasts (default 1).</summary>
        public float duration { get; set; } = 1f;

        public bool loop { get; set; }

        /// <summary>True from Play until Stop or, when not looping, until duration has elapsed.</summary>
        public bool isPlaying => m_Playing && (loop || Time.time - m_StartTime < duration);

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            m_Playing = true;
            m_StartTime = Time.time;
            if (withChildren)
            {
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
                {
                    if (ps != this)
                    {
                        ps.Play(false);
                    }
                }
            }
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            if (withChildren)
            {
                foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
                {
                    if (ps != this)
                    {
                        ps.Stop(false);
                    }
                }
            }
        }
    }
}
