// Stand-in for DOTween's TweenSettingsExtensions (DG.Tweening): the chained settings of a tween
// (delay, loops, ease, completion callback) and the building of sequences. Like DOTween, each
// tolerates a null tween.
namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        /// <summary>
        /// Waits delay seconds before the tween starts (and takes its start value).
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.delay = delay < 0f ? 0f : delay;
            }
            return t;
        }

        /// <summary>
        /// Plays the tween loops times (-1: forever), restarting each time.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.loops = loops == 0 ? 1 : loops;
            }
            return t;
        }

        /// <summary>
        /// Plays the tween loops times (-1: forever) the given way.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.easeType = ease;
            }
            return t;
        }

        /// <summary>
        /// Called once, when the tween reaches its very end (after its last loop); not when it
        /// is killed without completing.
        /// </summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>
        /// Adds t at the end of the sequence.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && !s.started)
            {
                s.InsertTween(s.loopDuration, t);
            }
            return s;
        }

        /// <summary>
        /// Adds an empty interval at the end of the sequence.
        /// </summary>
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && !s.started)
            {
                s.InsertInterval(s.loopDuration, interval);
            }
            return s;
        }
    }
}
