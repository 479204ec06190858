// Stand-in for UnityEngine's Renderer, SpriteRenderer and MeshRenderer: they hold state; nothing is drawn.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        private Material m_SharedMaterial;

        // The instance id of the renderer whose own copy m_SharedMaterial is (an Instantiate copy starts sharing it).
        private int m_MaterialInstancedFor;

        private bool MaterialInstanced
        {
            get { return m_MaterialInstancedFor == GetInstanceID(); }
            set { m_MaterialInstancedFor = value ? GetInstanceID() : 0; }
        }

        /// <summary>Renderer's own switch (a Renderer is not a Behaviour).</summary>
        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!MaterialInstanced)
                {
                    m_SharedMaterial = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material("Default-Material");
                    m_SharedMaterial.name += " (Instance)";
                    MaterialInstanced = true;
                }
                return m_SharedMaterial;
            }
            set
            {
                m_SharedMaterial = value;
                MaterialInstanced = true;
            }
        }
    }

    public sealed partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public partial class MeshRenderer : Renderer
    {
    }
}
