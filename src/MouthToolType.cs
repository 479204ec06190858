/// <summary>
/// The active tab of the mouth make-up window.
/// </summary>
public enum MouthToolType
{
    MouthColor,
    MouthFigure,
    MouthStyle
}
