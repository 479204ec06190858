// Stand-in for Spine's TrackEntry (namespace Spine): one animation playing on one track, with its
// play time and the Complete event raised each time it reaches the animation's end.
using System;

namespace Spine
{
    [Serializable]
    public partial class TrackEntry
    {
        private readonly Animation m_Animation;
        private float m_TrackTime;
        private int m_CompletedLoops;

        /// <summary>
        /// Set when another SetAnimation took the track; a replaced entry stops.
        /// </summary>
        internal bool replaced;

        internal TrackEntry(Animation animation, bool loop)
        {
            m_Animation = animation;
            Loop = loop;
        }

        /// <summary>
        /// Raised when the animation reaches its end: once, or at every loop's end when looping.
        /// </summary>
        public event AnimationState.TrackEntryDelegate Complete;

        public Animation Animation
        {
            get { return m_Animation; }
        }

        public bool Loop { get; set; }

        internal void Advance(float delta)
        {
            float duration = m_Animation.Duration;
            if (!Loop && m_CompletedLoops > 0)
            {
                m_TrackTime += delta;
                return;
            }
            m_TrackTime += delta;
            if (duration <= 0f)
            {
                // A zero-length animation completes on its first update (every update if looping).
                m_CompletedLoops++;
                RaiseComplete();
                return;
            }
            while (!replaced && m_TrackTime >= duration * (m_CompletedLoops + 1))
            {
                m_CompletedLoops++;
                RaiseComplete();
                if (!Loop)
                {
                    break;
                }
            }
        }

        private void RaiseComplete()
        {
            AnimationState.TrackEntryDelegate handler = Complete;
            if (handler != null)
            {
                handler(this);
            }
        }
    }
}
