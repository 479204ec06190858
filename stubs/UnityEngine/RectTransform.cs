// Stand-in for UnityEngine's RectTransform and RectTransformUtility. anchoredPosition is localPosition's x, y;
// rect is the sizeDelta box placed around the pivot.
namespace UnityEngine
{
    public sealed partial class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        /// <summary>The box in local space: Rect(-pivot * size, size).</summary>
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
    }

    public static partial class RectTransformUtility
    {
        /// <summary>
        /// The screen point in world space through cam's orthographic mapping (cam null: Camera.main, or the screen
        /// point itself when there is no camera). Always true.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            if (cam == null)
            {
                cam = Camera.main;
            }
            worldPoint = cam != null ? cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f)) : new Vector3(screenPoint.x, screenPoint.y, 0f);
            if (rect != null)
            {
                worldPoint.z = rect.position.z;
            }
            return true;
        }
    }
}
