using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Items the player owns, keyed by the item DB idx.
/// </summary>
public class BlackBirdPlayerInventory : MonoBehaviour
{
    public List<PlayerInventoryItem> _items = new List<PlayerInventoryItem>();

    public List<PlayerInventoryItem> GetAllPlayerItems()
    {
        return _items;
    }

    public bool HaveItem(string id)
    {
        return _items.Exists(i => i._id == id);
    }

    /// <summary>
    /// Adds count of the item. With save the game server gets the item too, so the next profile
    /// answer still holds it.
    /// </summary>
    public void AddPlayerItem(string id, int count, bool save)
    {
        PlayerInventoryItem item = _items.Find(i => i._id == id);
        if (item == null)
        {
            item = new PlayerInventoryItem();
            item._id = id;
            _items.Add(item);
        }
        item._count += count;

        if (save && GlobalSettings.DatabaseMode != DatabaseMode.OFFLINE && PhpVersionTest.I != null)
            PhpVersionTest.I.AddItem(id, count);
    }

    public void SetPlayerItems(PlayerInventoryItem[] items)
    {
        _items = new List<PlayerInventoryItem>(items);
    }
}

[Serializable]
public class PlayerInventoryItem
{
    public string _id;
    public int _count;
    public int _level;
}
