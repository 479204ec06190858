// Stand-in for UnityEngine.EventSystems.BaseEventData: the base of the event data passed to
// handlers; it only tracks whether a handler used the event.
namespace UnityEngine.EventSystems
{
    public partial class BaseEventData
    {
        /// <summary>
        /// True once a handler called Use().
        /// </summary>
        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }
    }
}
