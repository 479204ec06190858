// Stand-in for DOTween's sprite module (DOTweenModuleSprite, DG.Tweening): the alpha tween of a
// SpriteRenderer.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class DOTweenModuleSprite
    {
        /// <summary>
        /// Tweens the renderer colour's alpha to endValue.
        /// </summary>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTweenModuleUI.Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }
    }
}
