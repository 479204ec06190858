// Stand-in for UnityEngine.EventSystems.RaycastResult: what a pointer raycast hit. The host sets
// it on PointerEventData as Unity's raycasters would.
namespace UnityEngine.EventSystems
{
    public partial struct RaycastResult
    {
        /// <summary>
        /// The object hit, or null.
        /// </summary>
        public GameObject gameObject { get; set; }

        public Vector2 screenPosition { get; set; }
    }
}
