using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local (OFFLINE mode) store of the last equipped loadout: the DB idx of each slot in PlayerPrefs.
/// </summary>
public class BB_LastEquipBehaviour : MonoBehaviour
{
    private const string KeyPrefix = "LastEquip_";

    /// <summary>
    /// Restore order: the ship comes first so the color is applied on the right model.
    /// </summary>
    private static readonly ItemClass[] Slots =
    {
        ItemClass.SHIP,
        ItemClass.PRIMARYWEAPON,
        ItemClass.SECONDARYWEAPON,
        ItemClass.COLOR,
        ItemClass.ABILITY
    };

    public bool CheckAllEmpty()
    {
        foreach (ItemClass slot in Slots)
        {
            if (!string.IsNullOrEmpty(PlayerPrefs.GetString(KeyPrefix + slot)))
                return false;
        }
        return true;
    }

    public List<LastEquipSlot> GetLastEquip()
    {
        List<LastEquipSlot> equip = new List<LastEquipSlot>();
        foreach (ItemClass slot in Slots)
        {
            equip.Add(new LastEquipSlot(slot, PlayerPrefs.GetString(KeyPrefix + slot)));
        }
        return equip;
    }

    public void SaveAll()
    {
        BB_LodoutData data = BB_LodoutData.instance;

        Save(ItemClass.SHIP, data.GetShip());
        Save(ItemClass.PRIMARYWEAPON, data.GetPrimaryWeapon());
        Save(ItemClass.SECONDARYWEAPON, data.GetSecondaryWeapon());
        Save(ItemClass.COLOR, data.GetColor());
        Save(ItemClass.ABILITY, data.GetAbility());

        PlayerPrefs.Save();
    }

    private void Save(ItemClass slot, GameObject item)
    {
        string idx = item != null ? item.GetComponent<BB_Item>().GetDBidx() : string.Empty;
        PlayerPrefs.SetString(KeyPrefix + slot, idx);
    }
}

public class LastEquipSlot
{
    public ItemClass Type;
    public string _value;

    public LastEquipSlot(ItemClass type, string value)
    {
        Type = type;
        _value = value;
    }
}
