// Stand-in for DOTween's Tweener (DG.Tweening): a tween of one value of one target, from the value
// the target has when the tween starts (after its delay) to an end value, along an ease curve. It
// lands exactly on the end value (or on the start value at the end of an even yoyo).
using System;

namespace DG.Tweening
{
    public partial class Tweener : Tween
    {
        private readonly float m_Duration;

        /// <summary>
        /// Takes the start value and returns the setter for a point of the way:
        /// (raw progress, eased progress).
        /// </summary>
        private readonly Func<Action<float, float>> m_Startup;

        private Action<float, float> m_Apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float, float>> startup)
        {
            this.target = target;
            m_Duration = Math.Max(0f, duration);
            m_Startup = startup;
        }

        internal override float loopDuration
        {
            get { return m_Duration; }
        }

        internal override bool HasDestroyedTarget()
        {
            return (object)target != null && target == null;
        }

        internal override void ApplyLoopPosition(float pos, int loopIndex, bool reversed)
        {
            if (HasDestroyedTarget())
            {
                return;
            }
            if (!started)
            {
                started = true;
                m_Apply = m_Startup();
            }
            float p = m_Duration <= 0f ? 1f : pos / m_Duration;
            if (reversed)
            {
                p = 1f - p;
            }
            float eased;
            if (p <= 0f)
            {
                p = 0f;
                eased = 0f;
            }
            else if (p >= 1f)
            {
                p = 1f;
                eased = 1f;
            }
            else
            {
                eased = EaseCurves.Evaluate(easeType, p);
            }
            m_Apply(p, eased);
        }

        /// <summary>
        /// A tweener of a value read by getter and written by setter; lerp gives the value at an
        /// eased fraction (which may leave [0, 1] for Back eases). Progress 0 and 1 write the exact
        /// start and end values.
        /// </summary>
        internal static Tweener Create<T>(UnityEngine.Object target, Func<T> getter, Action<T> setter, T endValue,
            float duration, Func<T, T, float, T> lerp)
        {
            Tweener tweener = new Tweener(target, duration, () =>
            {
                T start = getter();
                return (p, eased) =>
                {
                    if (p <= 0f)
                    {
                        setter(start);
                    }
                    else if (p >= 1f)
                    {
                        setter(endValue);
                    }
                    else
                    {
                        setter(lerp(start, endValue, eased));
                    }
                };
            });
            DOTween.Add(tweener);
            return tweener;
        }
    }
}
