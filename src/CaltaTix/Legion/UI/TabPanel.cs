/*
 * Shows one page of a container at a time, matching each page's sibling index to that of the first
 * switched-on toggle in a group. Pages are cached once in Awake. Update re-applies the choice
 * every frame and also sets the Active flag of any CustomTab on each page. OpenCustomTab switches
 * tabs through the CustomTabs list on the toggle group's object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace CaltaTix.Legion.UI
{
    public class TabPanel : MonoBehaviour
    {
        public GameObject _pagesContainer;

        public ToggleGroup _toggleGroup;

        /// <summary>
        /// Filled in child order, so a page's array index equals its sibling index unless children
        /// are moved later.
        /// </summary>
        Transform[] _pages;

        void Awake()
        {
            Transform pageContainerTransform = _pagesContainer.transform;
            int childCount = pageContainerTransform.childCount;
            _pages = new Transform[childCount];
            for (int i = 0; i < childCount; i++)
            {
                _pages[i] = pageContainerTransform.GetChild(i);
            }
        }

        void Update()
        {
            // Needs at least one toggle on, because First() throws on an empty sequence. The index
            // counts every sibling under the toggle's parent, so toggles must sit in the same
            // order as the pages.
            GameObject selectedMenuPage = _toggleGroup.ActiveToggles().First().gameObject;
            int selectedMenuIndex = selectedMenuPage.transform.GetSiblingIndex();

            for (int i = 0; i < _pages.Length; i++)
            {
                Transform page = _pages[i];
                bool _active = selectedMenuIndex == page.GetSiblingIndex();
                page.gameObject.SetActive(_active);

                CustomTab customTab = page.GetComponent<CustomTab>();
                if (customTab != null)
                {
                    customTab.Active = _active;
                }
            }
        }

        public void OpenCustomTab(int index)
        {
            _toggleGroup.SetAllTogglesOff();

            var _customTabs = _toggleGroup.GetComponent<CustomTabs>()._customTabs;
            foreach (var _tab in _customTabs)
                _tab.GetComponent<Toggle>().isOn = false;

            // Turning all toggles off and one back on within a single call leaves no frame in
            // which Update sees no active toggle. The index must lie within the list.
            _customTabs[index].GetComponent<Toggle>().Select();
            _customTabs[index].GetComponent<Toggle>().isOn = true;
        }

    }
}
