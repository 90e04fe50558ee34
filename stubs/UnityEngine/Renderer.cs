// Stand-in for Unity's UnityEngine.Renderer (engine not available here).
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        bool m_Enabled = true;
        [SerializeField]
        Material[] m_Materials = new Material[0];
        bool ownsMaterials;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length == 0 ? null : m_Materials[0]; }
            set { sharedMaterials = new Material[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); ownsMaterials = false; }
        }

        // Reading gives this renderer its own copies of the shared materials, as the engine does.
        public Material material
        {
            get { return materials.Length == 0 ? null : m_Materials[0]; }
            set { m_Materials = new Material[] { value }; ownsMaterials = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!ownsMaterials)
                {
                    for (int i = 0; i < m_Materials.Length; i++)
                        if (m_Materials[i] != null)
                            m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                    ownsMaterials = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); ownsMaterials = true; }
        }
    }
}
