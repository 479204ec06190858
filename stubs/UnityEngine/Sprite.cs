// Stand-in for UnityEngine's Sprite: a named area of a texture.
namespace UnityEngine
{
    public sealed partial class Sprite : Object
    {
        private Sprite()
        {
        }

        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite s = new Sprite();
            s.rect = rect;
            s.name = texture != null ? texture.name : "Sprite";
            return s;
        }

        /// <summary>A blank 1 x 1 sprite (Resources placeholder).</summary>
        internal static Sprite Blank(string name)
        {
            Sprite s = Create(null, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}
