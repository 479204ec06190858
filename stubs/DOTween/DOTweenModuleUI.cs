// Stand-in for DOTween's UI module (DOTweenModuleUI, DG.Tweening): tweens of an Image's colour and
// alpha and of a RectTransform's anchored position.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class DOTweenModuleUI
    {
        /// <summary>
        /// Tweens the image colour's alpha to endValue.
        /// </summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        /// <summary>
        /// Tweens the alpha of a colour read and written through get and set (an Image's, a SpriteRenderer's).
        /// </summary>
        internal static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            return Tweener.Create(target, () => get().a,
                v =>
                {
                    Color c = get();
                    c.a = v;
                    set(c);
                },
                endValue, duration, ShortcutExtensions.LerpFloat);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return Tweener.Create(target, () => target.color, v => target.color = v, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t,
                    a.a + (b.a - a.a) * t));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration,
            bool snapping = false)
        {
            return Tweener.Create(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue,
                duration, (a, b, t) => ShortcutExtensions.Snap(ShortcutExtensions.LerpVector2(a, b, t), snapping));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration,
            bool snapping = false)
        {
            return Tweener.Create(target, () => target.anchoredPosition.x,
                v =>
                {
                    Vector2 p = target.anchoredPosition;
                    p.x = v;
                    target.anchoredPosition = p;
                },
                endValue, duration, (a, b, t) => ShortcutExtensions.Snap(ShortcutExtensions.LerpFloat(a, b, t), snapping));
        }
    }
}
