// Stand-in for Unity's UnityEngine.UI.ToggleGroup (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// This stub has no allowSwitchOff setting, unlike Unity's ToggleGroup.
    /// </summary>
    public class ToggleGroup : MonoBehaviour
    {
        // The toggles of the group on active objects of the scene.
        List<Toggle> Toggles()
        {
            List<Toggle> list = new List<Toggle>();
            foreach (Toggle t in FindObjectsOfType<Toggle>())
                if (t.group == this)
                    list.Add(t);
            return list;
        }

        internal void SwitchOffAllBut(Toggle toggle)
        {
            foreach (Toggle t in Toggles())
                if (t != toggle)
                    t.isOn = false;
        }

        public bool AnyTogglesOn()
        {
            return Toggles().Exists(t => t.isOn);
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return Toggles().FindAll(t => t.isOn);
        }

        public void SetAllTogglesOff()
        {
            foreach (Toggle t in Toggles())
                t.isOn = false;
        }
    }
}
