// Stand-in for Unity's UnityEngine.UI.Toggle (engine not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        bool m_IsOn;
        [SerializeField]
        ToggleGroup m_Group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                    m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null && isActiveAndEnabled)
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn)
                        m_Group.NotifyToggleOn(this);
                }
            }
        }

        // Switching one toggle of a group on switches the others off; the last one on stays on unless the group allows none.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_Group != null && isActiveAndEnabled && !value && !m_Group.allowSwitchOff && m_IsOn && !m_Group.AnyOtherOn(this))
                    return;
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (value && m_Group != null && isActiveAndEnabled)
                    m_Group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }

        void OnEnable()
        {
            if (m_Group != null)
                m_Group.RegisterToggle(this);
        }

        void OnDisable()
        {
            if (m_Group != null)
                m_Group.UnregisterToggle(this);
        }
    }
}
