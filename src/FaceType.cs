/// <summary>
/// Which tool the shared hair colour / blusher picker and its OK button apply to.
/// </summary>
public enum FaceType
{
    Hair,
    Blusher
}
