// Stand-in for the yield instruction behind DOTween's WaitForCompletion (DG.Tweening): the core
// coroutine runner polls keepWaiting each frame.
namespace DG.Tweening
{
    public sealed partial class TweenCompletionYield : UnityEngine.YieldInstruction
    {
        private readonly Tween m_Tween;

        internal TweenCompletionYield(Tween tween)
        {
            m_Tween = tween;
        }

        internal override bool keepWaiting
        {
            get { return m_Tween.active && !m_Tween.isComplete; }
        }
    }
}
