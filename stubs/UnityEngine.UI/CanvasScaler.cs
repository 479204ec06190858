// Stand-in for UnityEngine.UI.CanvasScaler: holds the reference resolution the UI was laid out
// for (the host sets it as the scene would).
namespace UnityEngine.UI
{
    public partial class CanvasScaler : MonoBehaviour
    {
        [SerializeField]
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }
    }
}
