// Stand-in for DOTween's Sequence (DG.Tweening): a tween that plays other tweens on one timeline,
// one after another when appended. A nested tween takes its start value when the sequence reaches
// it, and raises its own OnComplete when the sequence passes its end. A looping sequence finishes
// each loop, then (Restart) puts its tweens back to their start values or (Yoyo) plays backwards.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed partial class Sequence : Tween
    {
        /// <summary>
        /// One entry of the timeline: a tween, or an empty interval when tween is null.
        /// </summary>
        public sealed partial class Item
        {
            internal Tween tween;
            internal float start;
            internal float interval;
            internal bool done;

            internal float length
            {
                get { return tween != null ? tween.fullDuration : interval; }
            }
        }

        private List<Item> m_Items = new List<Item>();
        private int m_LastLoop = -1;
        private bool m_LastReversed;

        internal Sequence()
        {
        }

        internal override float loopDuration
        {
            get
            {
                float d = 0f;
                for (int i = 0; i < m_Items.Count; i++)
                {
                    d = Math.Max(d, m_Items[i].start + m_Items[i].length);
                }
                return d;
            }
        }

        internal override bool HasDestroyedTarget()
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                Tween t = m_Items[i].tween;
                if (t != null && t.HasDestroyedTarget())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Puts t on the timeline at time at; t stops playing on its own.
        /// </summary>
        internal void InsertTween(float at, Tween t)
        {
            if (t == null || t.sequenceParent != null || t == this)
            {
                return;
            }
            DOTween.Remove(t);
            t.sequenceParent = this;
            if (t.loops < 0)
            {
                // A nested tween cannot loop forever; it plays once.
                t.loops = 1;
            }
            Item item = new Item();
            item.tween = t;
            item.start = Math.Max(0f, at);
            m_Items.Add(item);
        }

        internal void InsertInterval(float at, float interval)
        {
            Item item = new Item();
            item.start = Math.Max(0f, at);
            item.interval = Math.Max(0f, interval);
            m_Items.Add(item);
        }

        internal override void ApplyLoopPosition(float pos, int loopIndex, bool reversed)
        {
            started = true;
            float d = loopDuration;
            if (m_LastLoop >= 0 && loopIndex != m_LastLoop)
            {
                // Finishes the loop that was playing before starting the new one.
                if (m_LastReversed)
                {
                    PlayBackward(0f, d);
                }
                else
                {
                    PlayForward(d, d);
                }
                for (int i = 0; i < m_Items.Count; i++)
                {
                    m_Items[i].done = false;
                }
                if (loopType == LoopType.Restart)
                {
                    Rewind();
                }
            }
            m_LastLoop = loopIndex;
            m_LastReversed = reversed;

            float at = reversed ? d - pos : pos;
            if (d > 0f && at > 0f && at < d && easeType != Ease.Unset && easeType != Ease.Linear)
            {
                at = Math.Min(d, Math.Max(0f, EaseCurves.Evaluate(easeType, at / d) * d));
            }
            if (reversed)
            {
                PlayBackward(at, d);
            }
            else
            {
                PlayForward(at, d);
            }
        }

        /// <summary>
        /// Plays every tween whose part of the timeline has begun by time at; a tween whose end is
        /// passed lands on its end and raises its OnComplete, once a loop.
        /// </summary>
        private void PlayForward(float at, float d)
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                Item item = m_Items[i];
                Tween t = item.tween;
                if (t == null || item.done)
                {
                    continue;
                }
                float length = item.length;
                float ct = at >= d ? length : at - item.start;
                if (ct < 0f)
                {
                    continue;
                }
                if (ct >= length)
                {
                    t.GotoTime(length);
                    item.done = true;
                    t.isComplete = true;
                    TweenCallback callback = t.onComplete;
                    if (callback != null)
                    {
                        callback();
                    }
                    if (!active)
                    {
                        return;
                    }
                }
                else
                {
                    t.GotoTime(ct);
                }
            }
        }

        /// <summary>
        /// The backward half of a yoyo: the started tweens, last first, at their point of time at.
        /// </summary>
        private void PlayBackward(float at, float d)
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                Item item = m_Items[i];
                Tween t = item.tween;
                if (t == null || !t.started)
                {
                    continue;
                }
                float length = item.length;
                float ct = at <= 0f ? 0f : Math.Min(length, Math.Max(0f, at - item.start));
                t.GotoTime(ct);
            }
        }

        /// <summary>
        /// Puts the started tweens back to their start values, last first.
        /// </summary>
        private void Rewind()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                Tween t = m_Items[i].tween;
                if (t != null && t.started)
                {
                    t.GotoTime(0f);
                    t.isComplete = false;
                }
            }
        }

        /// <summary>
        /// Ends the nested tweens along with the sequence.
        /// </summary>
        internal void DeactivateChildren()
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                Tween t = m_Items[i].tween;
                if (t == null)
                {
                    continue;
                }
                t.active = false;
                Sequence nested = t as Sequence;
                if (nested != null)
                {
                    nested.DeactivateChildren();
                }
            }
        }
    }
}
