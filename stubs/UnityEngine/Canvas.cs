// Stand-in for UnityEngine's Canvas: holds its sorting order; its object gets a RectTransform, as in Unity.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed partial class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
