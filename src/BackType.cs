/// <summary>
/// What the confirm (back) window is asking about: it picks the window's background and its yes action.
/// </summary>
public enum BackType
{
    ExitGame,
    Home,
    Map,
    Reset,
    ClearMouth,
    ClearEye,
    ClearPaint
}
