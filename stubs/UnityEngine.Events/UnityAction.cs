// Stand-in for UnityEngine.Events' UnityAction delegates: the listener types of UnityEvent and
// UnityEvent<T0> (button clicks, toggle and slider changes, IapManager's purchase callback).
namespace UnityEngine.Events
{
    /// <summary>
    /// A listener with no argument.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>
    /// A listener with one argument.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);
}
