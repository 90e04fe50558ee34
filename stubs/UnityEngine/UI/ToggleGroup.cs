// Stand-in for Unity's UnityEngine.UI.ToggleGroup (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        readonly List<Toggle> toggles = new List<Toggle>();

        internal void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
                toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in toggles.ToArray())
                if (t != toggle)
                    t.isOn = false;
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            foreach (Toggle t in toggles)
                if (t != toggle && t.isOn)
                    return true;
            return false;
        }

        public bool AnyTogglesOn()
        {
            return toggles.Find(t => t.isOn) != null;
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return toggles.FindAll(t => t.isOn);
        }

        public void SetAllTogglesOff()
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle t in toggles.ToArray())
                t.isOn = false;
            allowSwitchOff = old;
        }
    }
}
