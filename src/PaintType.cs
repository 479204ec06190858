/// <summary>
/// The mode of the paint window: fill colour, pen strokes or stickers.
/// </summary>
public enum PaintType
{
    Color,
    Pen,
    Sticker
}
