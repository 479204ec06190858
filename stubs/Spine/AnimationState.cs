// Stand-in for Spine's AnimationState (namespace Spine): the tracks of a skeleton's animations on
// the simulated clock. SetAnimation replaces a track's entry; its skeleton component advances it
// in its own Update, and an entry raises Complete each time its animation reaches its length (once
// for a non-looping one, at every loop's end for a looping one). A replaced entry never completes.
// Every animation lasts one second.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    [Serializable]
    public partial class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        /// <summary>
        /// Length in seconds of every animation.
        /// </summary>
        private const float Duration = 1f;

        private List<TrackEntry> m_Tracks = new List<TrackEntry>();

        /// <summary>
        /// Host-facing: every animation name set on this state, in order.
        /// </summary>
        public List<string> history = new List<string>();

        /// <summary>
        /// Host-facing: the name of the animation on track 0, or null.
        /// </summary>
        public string current
        {
            get
            {
                TrackEntry entry = GetCurrent(0);
                return entry != null ? entry.Animation.Name : null;
            }
        }

        /// <summary>
        /// Plays the named animation on the track from its start, replacing what the track held.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (trackIndex < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(trackIndex));
            }
            if (animationName == null)
            {
                throw new ArgumentNullException(nameof(animationName));
            }
            while (m_Tracks.Count <= trackIndex)
            {
                m_Tracks.Add(null);
            }
            TrackEntry old = m_Tracks[trackIndex];
            if (old != null)
            {
                old.replaced = true;
            }
            TrackEntry entry = new TrackEntry(new Animation(animationName, Duration), loop);
            m_Tracks[trackIndex] = entry;
            history.Add(animationName);
            return entry;
        }

        /// <summary>
        /// The entry playing on the track, or null.
        /// </summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            if (trackIndex < 0 || trackIndex >= m_Tracks.Count)
            {
                return null;
            }
            return m_Tracks[trackIndex];
        }

        /// <summary>
        /// Advances every track by delta seconds, raising Complete where an animation reaches its
        /// end. Called by the skeleton component's Update.
        /// </summary>
        public void Update(float delta)
        {
            TrackEntry[] tracks = m_Tracks.ToArray();
            for (int i = 0; i < tracks.Length; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry != null && !entry.replaced)
                {
                    entry.Advance(delta);
                }
            }
        }
    }
}
