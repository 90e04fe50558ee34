// Stand-in for Unity's UnityEngine.UI.Toggle (engine not available here).
namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [SerializeField]
        bool m_IsOn;

        public ToggleGroup group;

        // Switching a toggle on switches the others of its group off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                m_IsOn = value;
                if (value && group != null)
                    group.SwitchOffAllBut(this);
            }
        }
    }
}
