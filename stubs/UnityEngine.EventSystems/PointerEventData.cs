// Stand-in for UnityEngine.EventSystems.PointerEventData: what the host passes to pointer and
// drag handlers, filled as Unity's event system would (screen position, movement since the last
// event, press position and what the pointer is over).
namespace UnityEngine.EventSystems
{
    public partial class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Screen position of the pointer, in pixels.
        /// </summary>
        public Vector2 position { get; set; }

        /// <summary>
        /// Pointer movement since the previous event, in pixels.
        /// </summary>
        public Vector2 delta { get; set; }

        /// <summary>
        /// Screen position where the pointer went down.
        /// </summary>
        public Vector2 pressPosition { get; set; }

        /// <summary>
        /// What the pointer is over now.
        /// </summary>
        public RaycastResult pointerCurrentRaycast { get; set; }

        /// <summary>
        /// Host-facing: an event at a screen position, pressed there, over the given object.
        /// </summary>
        public PointerEventData(Vector2 position, GameObject over = null)
        {
            this.position = position;
            pressPosition = position;
            RaycastResult hit = new RaycastResult();
            hit.gameObject = over;
            hit.screenPosition = position;
            pointerCurrentRaycast = hit;
        }
    }
}
