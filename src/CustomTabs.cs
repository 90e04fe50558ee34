/*
 * Keeps a list of CustomTab components in step with a toggle group. Each frame, if any toggle is
 * on, it clears every tab and then marks the tab on the first active toggle. With no toggle on,
 * tabs keep their last state. OpenCustomTab switches to a tab by its list index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class CustomTabs : MonoBehaviour
{
   public List<CustomTab>_customTabs;
    public ToggleGroup _toogleGroup;

    /// <summary>
    /// Falls back to a ToggleGroup on this object when none is assigned.
    /// </summary>
    void Start()
    {
        if (_toogleGroup == null)
            _toogleGroup = GetComponent<ToggleGroup>();
    }


    void Update()
    {
        if (_toogleGroup == null)
            return;

        if(_toogleGroup.AnyTogglesOn())
        {
            foreach (var _tab in _customTabs)
                _tab.Active = false;

            Toggle _activeToggle = _toogleGroup.ActiveToggles().First();
            if (_activeToggle != null)
            {
                CustomTab _tab = _activeToggle.GetComponent<CustomTab>();
                if (_tab != null)
                    _tab.Active = true;
            }
           
        }

        
    }

    public void OpenCustomTab(int index)
    {
        _toogleGroup.SetAllTogglesOff();

        foreach (var _tab in _customTabs)
            _tab.GetComponent<Toggle>().isOn = false;

        _customTabs[index].GetComponent<Toggle>().Select();
        _customTabs[index].GetComponent<Toggle>().isOn = true;
    }
}
