// Stand-in for DOTween's (DG.Tweening) enums and callback type: the ease curves, loop kinds and
// rotation modes the game's tweens use, and TweenCallback for OnComplete.
namespace DG.Tweening
{
    /// <summary>
    /// Callback without arguments, as given to OnComplete.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// Ease curves. Unset means the default: an out-quad curve for tweeners, Linear for sequences.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InBack,
        OutBack
    }

    /// <summary>
    /// How a looping tween repeats: from the start each time, or back and forth.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// How DOLocalRotate reaches its end value.
    /// </summary>
    public enum RotateMode
    {
        /// <summary>The short way round, never more than 180 degrees an axis.</summary>
        Fast,
        /// <summary>From the start angles to the end angles as written, so 0 to 360 is a full turn.</summary>
        FastBeyond360,
        /// <summary>Adds the end value to the start rotation around the local axes.</summary>
        LocalAxisAdd
    }
}
