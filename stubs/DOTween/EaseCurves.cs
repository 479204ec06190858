// Stand-in for DOTween's ease equations (DG.Tweening): maps a tween's progress in [0, 1] to the
// eased fraction of the way from its start to its end value.
using System;

namespace DG.Tweening
{
    public static partial class EaseCurves
    {
        private const float BackOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                    {
                        float u = t - 1f;
                        return u * u * ((BackOvershoot + 1f) * u + BackOvershoot) + 1f;
                    }
                case Ease.Unset:
                default:
                    return t * (2f - t);
            }
        }
    }
}
