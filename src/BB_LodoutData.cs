using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All item prefabs of the game and the item equipped in each slot. It is kept across scene
/// loads, so the loadout chosen in the hangar is the one flown in battle.
/// </summary>
public class BB_LodoutData : MonoBehaviour
{
    public static BB_LodoutData instance;

    public GameObject[] Ships = new GameObject[0];
    public GameObject[] PrimaryWeapons = new GameObject[0];
    public GameObject[] SecondaryWeapons = new GameObject[0];
    public GameObject[] Colors = new GameObject[0];
    public GameObject[] Abilities = new GameObject[0];

    /// <summary>
    /// Indexed by consumable slot - 1.
    /// </summary>
    public GameObject[] Consumables = new GameObject[0];

    /// <summary>
    /// The equipped item of each slot; the inspector values are the default loadout.
    /// </summary>
    public GameObject _ship;
    public GameObject _primaryWeapon;
    public GameObject _secondaryWeapon;
    public GameObject _material;
    public GameObject _ability;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public GameObject[] Items
    {
        get
        {
            List<GameObject> items = new List<GameObject>();
            items.AddRange(Ships);
            items.AddRange(PrimaryWeapons);
            items.AddRange(SecondaryWeapons);
            items.AddRange(Colors);
            items.AddRange(Abilities);
            return items.ToArray();
        }
    }

    public GameObject GetItemById(string id)
    {
        foreach (GameObject o in Items)
        {
            if (o.GetComponent<BB_Item>().GetDBidx() == id)
                return o;
        }
        return null;
    }

    public bool CanStartBattle()
    {
        BlackBirdPlayerInventory inventory = FindObjectOfType<BlackBirdPlayerInventory>();
        GameObject[] equipped = { _ship, _primaryWeapon, _secondaryWeapon, _material, _ability };
        foreach (GameObject o in equipped)
        {
            if (o == null)
                continue;

            if (!inventory.HaveItem(o.GetComponent<BB_Item>().GetDBidx()))
                return false;
        }
        return true;
    }

    public void SaveShip(GameObject o)
    {
        _ship = o;
    }

    public void SavePrimaryWeapon(GameObject o)
    {
        _primaryWeapon = o;
    }

    public void SaveSecondaryWeapon(GameObject o)
    {
        _secondaryWeapon = o;
    }

    /// <summary>
    /// The color slot; "Color" items are saved here.
    /// </summary>
    public void SaveMaterial(GameObject o)
    {
        _material = o;
    }

    public void SaveAbility(GameObject o)
    {
        _ability = o;
    }

    public GameObject GetShip()
    {
        return _ship;
    }

    public GameObject GetPrimaryWeapon()
    {
        return _primaryWeapon;
    }

    public GameObject GetSecondaryWeapon()
    {
        return _secondaryWeapon;
    }

    public GameObject GetMaterial()
    {
        return _material;
    }

    public GameObject GetColor()
    {
        return _material;
    }

    public GameObject GetAbility()
    {
        return _ability;
    }
}
