// Stand-in for DOTween's Tween (DG.Tweening): the common part of tweeners and sequences. A tween
// has a timeline of delay + loops x duration on the simulated clock; GotoTime puts its target(s)
// where that timeline says. DOTween's manager advances standalone tweens each frame.
using System;

namespace DG.Tweening
{
    public abstract partial class Tween
    {
        /// <summary>
        /// The component the tween was started on (DOKill's key); null for sequences.
        /// </summary>
        internal UnityEngine.Object target;

        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.Unset;
        internal TweenCallback onComplete;

        /// <summary>
        /// False once the tween was killed or has completed.
        /// </summary>
        internal bool active = true;
        internal bool isComplete;

        /// <summary>
        /// The sequence holding this tween, if any; nested tweens are played by their sequence.
        /// </summary>
        internal Sequence sequenceParent;

        /// <summary>
        /// Time.frameCount when created; a tween starts playing on the next frame.
        /// </summary>
        internal int createdFrame;

        /// <summary>
        /// Time played so far, delay included.
        /// </summary>
        internal float elapsed;

        /// <summary>
        /// Whether the start values were taken (done when the delay is over).
        /// </summary>
        internal bool started;

        /// <summary>
        /// Length of one loop, in seconds.
        /// </summary>
        internal abstract float loopDuration { get; }

        /// <summary>
        /// Delay plus every loop; infinity for endless loops.
        /// </summary>
        internal float fullDuration
        {
            get
            {
                if (loops < 0)
                {
                    return float.PositiveInfinity;
                }
                return delay + loopDuration * Math.Max(1, loops);
            }
        }

        /// <summary>
        /// Puts the target where the timeline is at time t (delay included). Before the delay is
        /// over nothing happens, except that a tween already started goes back to its start.
        /// </summary>
        internal void GotoTime(float t)
        {
            if (t < delay)
            {
                if (started)
                {
                    ApplyLoopPosition(0f, 0, false);
                }
                return;
            }
            float local = t - delay;
            float d = loopDuration;
            int count = loops < 0 ? int.MaxValue : Math.Max(1, loops);
            int loopIndex;
            float pos;
            if (d <= 0f)
            {
                loopIndex = count == int.MaxValue ? 0 : count - 1;
                pos = 0f;
            }
            else if (count != int.MaxValue && local >= d * count)
            {
                loopIndex = count - 1;
                pos = d;
            }
            else
            {
                double index = Math.Floor(local / (double)d);
                loopIndex = index >= int.MaxValue ? int.MaxValue - 1 : (int)index;
                pos = (float)(local - index * d);
                if (pos > d)
                {
                    pos = d;
                }
            }
            bool reversed = loopType == LoopType.Yoyo && (loopIndex % 2) == 1;
            ApplyLoopPosition(pos, loopIndex, reversed);
        }

        /// <summary>
        /// Applies position pos (0 to loopDuration, going forward) of loop loopIndex; reversed
        /// for the backward half of a yoyo.
        /// </summary>
        internal abstract void ApplyLoopPosition(float pos, int loopIndex, bool reversed);

        /// <summary>
        /// True if a target of this tween has been destroyed.
        /// </summary>
        internal abstract bool HasDestroyedTarget();

        /// <summary>
        /// Jumps to the end (the end of the first loop for endless loops), marks the tween
        /// complete and raises OnComplete.
        /// </summary>
        internal void CompleteNow()
        {
            float end = loops < 0 ? delay + loopDuration : fullDuration;
            elapsed = end;
            GotoTime(end);
            isComplete = true;
            TweenCallback callback = onComplete;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
