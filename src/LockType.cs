/// <summary>
/// Category of a lock icon: decides which in-app pack unlocks it and how a locked click behaves.
/// </summary>
public enum LockType
{
    Decorations,
    Tools,
    Levels
}
