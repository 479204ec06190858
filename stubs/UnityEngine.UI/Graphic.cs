// Stand-in for UnityEngine.UI.Graphic: the shared part of Image and Text (colour, whether it
// catches pointer raycasts, its RectTransform). Nothing is drawn.
namespace UnityEngine.UI
{
    public abstract partial class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private bool m_RaycastTarget = true;

        /// <summary>
        /// Tint; its alpha is what DOFade tweens.
        /// </summary>
        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// Whether the host's pointer events may target this graphic.
        /// </summary>
        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        /// <summary>
        /// The object's transform as a RectTransform (null if it is a plain Transform).
        /// </summary>
        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }
}
