using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Identity of a shop and loadout item. The GameObject name is the key the customizer looks items
/// up by; the DB idx and smx are the codes the backend and the saved loadout use.
/// </summary>
public class BB_Item : MonoBehaviour
{
    public string _displayName;

    public ItemClass _itemClass;

    public ItemUniqueType _unique;

    public string _dbIdx;

    public string _dbSmx;

    public Sprite _icon;

    public List<string> _supportedShips = new List<string>();

    public string GetClass()
    {
        switch (_itemClass)
        {
            case ItemClass.SHIP:
                return "Ship";
            case ItemClass.PRIMARYWEAPON:
                return "PrimaryWeapon";
            case ItemClass.SECONDARYWEAPON:
                return "SecondaryWeapon";
            case ItemClass.ABILITY:
                return "Ability";
            case ItemClass.COLOR:
                return "Color";
        }
        return string.Empty;
    }

    public string GetDBidx()
    {
        return _dbIdx;
    }

    public string GetDBsmx()
    {
        return _dbSmx;
    }

    public string GetItemName()
    {
        return _displayName;
    }

    public string GetDisplayName()
    {
        return ScriptLocalization.Get(_displayName);
    }

    public Sprite GetIcon()
    {
        return _icon;
    }

    public bool ShipSupport(GameObject ship)
    {
        if (_supportedShips.Count == 0)
            return true;

        return _supportedShips.Contains(ship.GetComponent<BB_Item>().GetDBidx());
    }
}
