// Stand-in for Unity's UnityEngine.UI.Selectable (engine not available here).
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        bool m_Interactable = true;

        // The selectable last selected (the engine's event system keeps this).
        public static Selectable currentSelected { get; private set; }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public virtual void Select()
        {
            currentSelected = this;
        }
    }
}
