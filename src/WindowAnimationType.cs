/// <summary>
/// Open/close animation of a pop-up window; None means no animation (or the window's own).
/// </summary>
public enum WindowAnimationType
{
    None,
    ScaleFromCenter
}
