// Stand-in for UnityEngine's Camera and Screen: an orthographic camera mapping the screen (1080 x 1920
// pixels) onto 2 * orthographicSize world units of height, centred on the camera.
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public sealed partial class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first active, enabled camera tagged "MainCamera", else the first active, enabled one.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Engine.FindObjects(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (!c.enabled)
                    {
                        continue;
                    }
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                    if (first == null)
                    {
                        first = c;
                    }
                }
                return first;
            }
        }

        private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>camera position + (p - screen centre) * (2 * size / height); z = p.z + camera z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - Screen.height / 2f) * k, position.z + c.z);
        }

        /// <summary>The inverse of ScreenToWorldPoint; z = world z - camera z.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((position.x - c.x) / k + Screen.width / 2f, (position.y - c.y) / k + Screen.height / 2f, position.z - c.z);
        }
    }
}
