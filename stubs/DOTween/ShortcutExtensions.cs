// Stand-in for DOTween's ShortcutExtensions (DG.Tweening): tweens of a Transform's position, scale
// and rotation, and DOKill. Each tween is keyed by the component it was started on, so
// transform.DOKill() kills the tweens started on that Transform.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, () => target.position, v => target.position = v, endValue, duration,
                (a, b, t) => Snap(LerpVector3(a, b, t), snapping));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, () => target.localPosition, v => target.localPosition = v, endValue, duration,
                (a, b, t) => Snap(LerpVector3(a, b, t), snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, () => target.localPosition.x,
                v =>
                {
                    Vector3 p = target.localPosition;
                    p.x = v;
                    target.localPosition = p;
                },
                endValue, duration, (a, b, t) => Snap(LerpFloat(a, b, t), snapping));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, () => target.localPosition.y,
                v =>
                {
                    Vector3 p = target.localPosition;
                    p.y = v;
                    target.localPosition = p;
                },
                endValue, duration, (a, b, t) => Snap(LerpFloat(a, b, t), snapping));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Create(target, () => target.localScale, v => target.localScale = v, endValue, duration,
                LerpVector3);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Rotates to endValue (local Euler angles): Fast the short way round, FastBeyond360 from
        /// the start angles to the end angles as written (0 to 360 is a full turn), LocalAxisAdd
        /// adds endValue to the start rotation around the local axes. Ends exactly on the value.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            Tweener tweener = new Tweener(target, duration, () =>
            {
                if (mode == RotateMode.LocalAxisAdd)
                {
                    Quaternion startRotation = target.localRotation;
                    return (p, eased) =>
                    {
                        Vector3 added = p >= 1f ? endValue : endValue * eased;
                        target.localRotation = startRotation * Quaternion.Euler(added);
                    };
                }
                Vector3 start = target.localEulerAngles;
                Vector3 end = endValue;
                if (mode == RotateMode.Fast)
                {
                    end = new Vector3(start.x + Mathf.DeltaAngle(start.x, endValue.x),
                        start.y + Mathf.DeltaAngle(start.y, endValue.y),
                        start.z + Mathf.DeltaAngle(start.z, endValue.z));
                }
                return (p, eased) =>
                {
                    if (p <= 0f)
                    {
                        target.localEulerAngles = start;
                    }
                    else if (p >= 1f)
                    {
                        target.localEulerAngles = endValue;
                    }
                    else
                    {
                        target.localEulerAngles = LerpVector3(start, end, eased);
                    }
                };
            });
            DOTween.Add(tweener);
            return tweener;
        }

        /// <summary>
        /// Shakes the scale around its start value and comes back to it exactly: vibrato
        /// half-swings of size strength on each axis, fading to nothing when fadeOut. The swing is
        /// the same every time (randomness is not used), and the tween is linear.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato,
            float randomness, bool fadeOut)
        {
            int swings = Math.Max(1, vibrato);
            Tweener tweener = new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return (p, eased) =>
                {
                    if (p <= 0f || p >= 1f)
                    {
                        target.localScale = start;
                        return;
                    }
                    float size = strength * (fadeOut ? 1f - eased : 1f);
                    float offset = size * Mathf.Sin(eased * swings * Mathf.PI);
                    target.localScale = start + new Vector3(offset, offset, offset);
                };
            });
            tweener.easeType = Ease.Linear;
            DOTween.Add(tweener);
            return tweener;
        }

        /// <summary>
        /// Kills the playing tweens started on this component (not those of its other
        /// components or of its transform); with complete they jump to their end first. Returns
        /// how many were killed.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillByTarget(target, complete);
        }

        internal static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Vector2 LerpVector2(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        internal static float Snap(float v, bool snapping)
        {
            return snapping ? Mathf.Round(v) : v;
        }

        internal static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }

        internal static Vector2 Snap(Vector2 v, bool snapping)
        {
            return snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
        }
    }
}
