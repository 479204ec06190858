// Stand-in for DOTween's static DOTween class and tween manager (DG.Tweening). Playing tweens sit in
// one list and are advanced once a frame, from Host.OnFrame, by Time.deltaTime. A tween created
// during a frame starts playing on the next one. A tween whose target was destroyed is killed
// without OnComplete. Host.Reset clears every tween.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            Host.OnFrame += Update;
            Host.OnReset += Clear;
        }

        /// <summary>
        /// A new empty sequence, playing from the next frame.
        /// </summary>
        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        internal static void Add(Tween t)
        {
            t.createdFrame = Time.frameCount;
            s_Tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            s_Tweens.Remove(t);
        }

        /// <summary>
        /// Kills a playing tween: it stops where it is, or with complete it jumps to its end and
        /// raises OnComplete first. Nested tweens are controlled by their sequence and are left
        /// alone.
        /// </summary>
        internal static void Kill(Tween t, bool complete)
        {
            if (t == null || !t.active || t.sequenceParent != null)
            {
                return;
            }
            s_Tweens.Remove(t);
            if (complete && !t.isComplete)
            {
                t.CompleteNow();
            }
            Deactivate(t);
        }

        /// <summary>
        /// Kills every playing tween started on target; returns how many.
        /// </summary>
        internal static int KillByTarget(Object target, bool complete)
        {
            if ((object)target == null)
            {
                return 0;
            }
            List<Tween> found = s_Tweens.FindAll(t => (object)t.target == (object)target);
            for (int i = 0; i < found.Count; i++)
            {
                Kill(found[i], complete);
            }
            return found.Count;
        }

        private static void Deactivate(Tween t)
        {
            t.active = false;
            Sequence sequence = t as Sequence;
            if (sequence != null)
            {
                sequence.DeactivateChildren();
            }
        }

        private static void Update()
        {
            float dt = Time.deltaTime;
            int frame = Time.frameCount;
            Tween[] tweens = s_Tweens.ToArray();
            for (int i = 0; i < tweens.Length; i++)
            {
                Tween t = tweens[i];
                if (!t.active || t.sequenceParent != null || t.createdFrame >= frame)
                {
                    continue;
                }
                try
                {
                    Advance(t, dt);
                }
                catch (System.Exception e)
                {
                    // A throwing callback is reported like a throwing script; the other tweens
                    // still play.
                    Messages.Report(e);
                }
            }
        }

        private static void Advance(Tween t, float dt)
        {
            if (t.HasDestroyedTarget())
            {
                s_Tweens.Remove(t);
                Deactivate(t);
                return;
            }
            t.elapsed += dt;
            float full = t.fullDuration;
            if (t.elapsed >= full)
            {
                t.elapsed = full;
                s_Tweens.Remove(t);
                try
                {
                    t.CompleteNow();
                }
                finally
                {
                    Deactivate(t);
                }
            }
            else
            {
                t.GotoTime(t.elapsed);
            }
        }

        private static void Clear()
        {
            for (int i = 0; i < s_Tweens.Count; i++)
            {
                Deactivate(s_Tweens[i]);
            }
            s_Tweens.Clear();
        }
    }
}
