/// <summary>
/// Direction of a swipe, as classified from the press and release points.
/// </summary>
public enum TouchDir
{
    None,
    LeftDir,
    RightDir,
    UpDir,
    DownDir,
    Slide
}
