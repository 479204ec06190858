// Stand-in for UnityEngine.EventSystems.BaseEventData: the base of the event data passed to
// handlers.
namespace UnityEngine.EventSystems
{
    public partial class BaseEventData
    {
    }
}
