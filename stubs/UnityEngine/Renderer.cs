// Stand-in for Unity's UnityEngine.Renderer (engine not available here).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField]
        Material m_Material;
        bool ownsMaterial;

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; ownsMaterial = false; }
        }

        // Reading gives this renderer its own copy of the shared material, as the engine does.
        public Material material
        {
            get
            {
                if (!ownsMaterial && m_Material != null)
                    m_Material = new Material(m_Material);
                ownsMaterial = true;
                return m_Material;
            }
            set { m_Material = value; ownsMaterial = true; }
        }
    }
}
