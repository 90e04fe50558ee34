/*
 * Builds one row for each loadout item of SortCategory by cloning a hidden template under
 * _content, and picks an item when a row is chosen. Rows and their items sit in two parallel
 * lists, one entry per row, so a row and its item always share an index. GenerateScrollView runs
 * at Start and can be run again; it destroys the old rows before building new ones. Choosing a row
 * highlights only that row and passes its item's DB index to BB_Customizer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hangar slider listing the items of one category. Each entry is a copy of the template; choosing
/// an entry equips its item.
/// </summary>
public class MainMenuUiAircraftSliderMenu : MonoBehaviour
{
    public ItemClass SortCategory = ItemClass.SHIP;

    public GameObject _entryTemplate;

    public Transform _content;

    /// <summary>
    /// Index i here and in _entryItems describe the same row, so the two lists are always added to
    /// and cleared together.
    /// </summary>
    private List<GameObject> _entries = new List<GameObject>();

    private List<BB_Item> _entryItems = new List<BB_Item>();

    void Start()
    {
        GenerateScrollView();
    }

    public void GenerateScrollView()
    {
        foreach (GameObject entry in _entries)
        {
            Destroy(entry);
        }
        _entries.Clear();
        _entryItems.Clear();

        // The template stays hidden so only the clones show; each clone is switched on by itself
        // below.
        _entryTemplate.SetActive(false);

        foreach (GameObject o in BB_LodoutData.instance.Items)
        {
            BB_Item item = o.GetComponent<BB_Item>();
            if (item._itemClass != SortCategory)
                continue;

            GameObject entry = Instantiate(_entryTemplate) as GameObject;
            entry.transform.SetParent(_content, false);
            entry.name = o.name;
            entry.SetActive(true);
            Text label = entry.GetComponentInChildren<Text>();
            if (label != null)
                label.text = item.GetDisplayName();

            _entries.Add(entry);
            _entryItems.Add(item);
        }
    }

    public GameObject GetScrollViewWithItem(BB_Item item)
    {
        int index = _entryItems.IndexOf(item);
        // Null when the item has no row, for example when it belongs to another category.
        return index < 0 ? null : _entries[index];
    }

    public void SelectScrollViewitem(GameObject item)
    {
        int index = _entries.IndexOf(item);
        if (index < 0)
            return;

        // Highlights the chosen row and clears every other one; rows without a HighlighterUi are
        // skipped.
        foreach (GameObject entry in _entries)
        {
            HighlighterUi highlighter = entry.GetComponent<HighlighterUi>();
            if (highlighter != null)
                highlighter.State = entry == item;
        }

        BB_Customizer.instance.UseItemByDBX(_entryItems[index].GetDBidx());
    }
}
