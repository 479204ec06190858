// Stand-in for UnityEngine.UI.Image: a UI graphic showing a sprite, with a fill amount and a
// native-size command that sizes its RectTransform to the sprite.
namespace UnityEngine.UI
{
    public partial class Image : Graphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>
        /// Shown part of a filled image, kept in [0, 1].
        /// </summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Sets the RectTransform's sizeDelta to the sprite's size in pixels; without a sprite
        /// nothing changes.
        /// </summary>
        public void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (m_Sprite == null || rt == null)
            {
                return;
            }
            Rect r = m_Sprite.rect;
            rt.sizeDelta = new Vector2(r.width, r.height);
        }
    }
}
