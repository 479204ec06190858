// Stand-in for DOTween's TweenExtensions (DG.Tweening): controlling a tween after it was made
// (play, kill, wait for its completion in a coroutine). Each tolerates a null tween, as DOTween
// does.
namespace DG.Tweening
{
    public static partial class TweenExtensions
    {
        /// <summary>
        /// Tweens play on their own from the frame after they were made; Play only returns t.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        /// <summary>
        /// Stops the tween where it is, or with complete jumps to its end and raises OnComplete.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            DOTween.Kill(t, complete);
        }

        /// <summary>
        /// For a coroutine: waits while the tween is alive and not complete.
        /// </summary>
        public static UnityEngine.YieldInstruction WaitForCompletion(this Tween t)
        {
            if (t == null)
            {
                return null;
            }
            return new TweenCompletionYield(t);
        }
    }
}
