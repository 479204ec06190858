/// <summary>
/// The active tab of the eye make-up window.
/// </summary>
public enum EyeToolType
{
    EyeFigure,
    Eyelight,
    Eyeshadow
}
