/*
 * Drives the hangar loadout by keeping five equipped parts (ship, primary weapon, secondary
 * weapon, ability and color) in step between the shown vehicle, BB_LodoutData and the saved last
 * equipment. Requests by database index go through UseItemByDBX, which finds an inactive matching
 * item and picks a Change*Logic method by its class string. Each of those methods looks the item
 * up by name in BB_LodoutData.instance.Items, updates the vehicle, records the part in lodout data
 * and may save. Start copies the lodout selection into the slot fields, and the first hangar
 * FixedUpdate restores the last equipment once. Purchase, preview and best-equipment fallbacks all
 * end in UseItemByDBX.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("Black Bird/Game/BB_Customizer")]
public class BB_Customizer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances wake, the last one assigned is the one other code
    /// reaches.
    /// </summary>
    public static BB_Customizer instance;

    /// <summary>
    /// When false, Start skips the reload, camera and profile steps, FixedUpdate never restores
    /// equipment and SetPlaneCusimozeMode does nothing.
    /// </summary>
    public bool isHangar = true;

    private BB_LastEquipBehaviour _lastEquipBehaviour;
    private MainMenuUiMessageBox _messageBox;
    private BlackBirdPlayerInventory _inventory;

    
    /// <summary>
    /// Optional for the change methods, which touch it only when assigned, but UpdateUpgrades uses
    /// it without a check.
    /// </summary>
    public VehShip Vehicle;

    /// <summary>
    /// Start overwrites these five slots from BB_LodoutData when it exists; LoadFirsGameQuip equips
    /// from them, so each must hold a GameObject with a BB_Item.
    /// </summary>
    public GameObject Ship;
    public GameObject PrimaryWeapon;
    public GameObject SecondaryWeapon;
    public GameObject Ability;
    public GameObject ShipMaterial;

    public List<GameObject> CustomItems;

    /// <summary>
    /// Played on ship and primary weapon changes; _ChangeSecondarySound plays on secondary changes
    /// and _ColorPrimarySound on color changes, while ability changes play none.
    /// </summary>
    public AudioClip _ChangePrimarySound;
    public AudioClip _ChangeSecondarySound;
    public AudioClip _ColorPrimarySound;


    /// <summary>
    /// Captured from Vehicle in Awake, so they hold its scene placement before any change; they
    /// stay zero when Vehicle is unassigned.
    /// </summary>
    private Vector3 _defaultAircraftPosition = Vector3.zero;
    private Vector3 _defaultAircraftRotation = Vector3.zero;

    /// <summary>
    /// Set by ItemBuy or SetLastItemDbx and consumed by the next OnItemParsed, which equips that
    /// index and clears it.
    /// </summary>
    [NonSerialized]
    public string lastItemBuyIdx;

    /// <summary>
    /// Guards FixedUpdate so the last equipment is restored only on the first physics step in the
    /// hangar.
    /// </summary>
    private bool vehicleLoaded;

    /// <summary>
    /// Set by OnFleetCreated so the next OnItemParsed notifies the fleet system exactly once.
    /// </summary>
    private bool updateFleets;

    /// <summary>
    /// Holds the index of the part that was equipped before a preview; OnPreviewStop re-equips it
    /// and clears it.
    /// </summary>
    public string LastPewviewableItemIdx;

    /// <summary>
    /// Becomes true in OnGetLeaders; after that GetAllLeaders no longer sends a request.
    /// </summary>
    private bool LeadersSeted;


    #region M$MEthods
    /// <summary>
    /// Метод, вызываемый один раз перед любыми Start вызовами, используется для различной инициализации
    /// </summary>
    void Awake()
    {
        instance = this;
        if (Vehicle != null)
        {
            _defaultAircraftPosition = Vehicle.transform.position;
            _defaultAircraftRotation = Vehicle.transform.rotation.eulerAngles;
        }

        // Expects a BB_LastEquipBehaviour on the same GameObject; LoadLastEquip uses it outside
        // PHP_OFFLINE mode without a null check.
        _lastEquipBehaviour = GetComponent<BB_LastEquipBehaviour>();

        // FindObjectOfType can return null; _messageBox is null-checked where it is used, but
        // _inventory is used directly by ChangeToBestEquipment, so a BlackBirdPlayerInventory must
        // be in the scene by then.
        _messageBox = FindObjectOfType<MainMenuUiMessageBox>();

        _inventory = FindObjectOfType<BlackBirdPlayerInventory>();
    }

    /// <summary>
    /// В начале просчёта, единожды вызывающийся метод.
    /// </summary
    void Start()
    {
        Debug.Log("Start");
        // Copies the five lodout parts into the slot fields that LoadFirsGameQuip later falls back
        // to; without lodout data the inspector values stay.
        if (BB_LodoutData.instance != null)
        {
            SetShip(BB_LodoutData.instance.GetShip());
            SetPrimaryWeapon(BB_LodoutData.instance.GetPrimaryWeapon());
            SetSecondaryWeapon(BB_LodoutData.instance.GetSecondaryWeapon());
            SetMaterial(BB_LodoutData.instance.GetMaterial());
            SetAbility(BB_LodoutData.instance.GetAbility());
        }
        else
        {
            UnityEngine.Debug.Log("BB_LodoutData not Loaded");
        }

        if (isHangar)
        {
            Debug.Log("Start 2");
            LodoutItems_Reload();

            SetPlaneCusimozeMode();

            // BB_PlayerInfo.instance must exist in the hangar; the flag is cleared after one
            // profile request, so later scene starts skip the request.
            if (BB_PlayerInfo.instance._needToresetProfile)
            {
                if (PhpVersionTest.I != null)
                    PhpVersionTest.I.GetProfile();

                BB_PlayerInfo.instance._needToresetProfile = false;
            }
        }
    }

    /// <summary>
    /// Returns the field that follows the num-th separator, counting from zero, up to the next
    /// separator, or an empty string when there is none. For ",S,P,W,C,A," num 1 stops at the
    /// separator at index 2, walks back over one character and returns "S"; num 2 returns "P"; num
    /// 0 returns empty because the string begins with a separator. Each character is compared as a
    /// one-character string, so only a one-character separator can ever match.
    /// </summary>
    private string GetEq(string eqlist, int num, string separator = ",")
    {
        int lastcnt = 0, charcnt = 0;
        string item_dbsmx_to_find = string.Empty;
        if (eqlist.Length > 0)
        {
            for (int i = 0; i < eqlist.Length; i++)
            {
                if (eqlist[i].ToString() == separator) // доходим до разделителя
                {
                    if (lastcnt == num) // если это необходимый элемент, то идём назад до прошлого разделителя, чтоб оставить только то, что нужно
                    {
                        // Counts the field's characters back from just before the matching
                        // separator; the loop stops above index 0, and SaveLastEquip's leading
                        // separator puts field 1 at index 1.
                        for (int j = i - 1; j > 0; j--)
                        {
                            if (eqlist[j].ToString() == separator)break; // выбираем символы до разделителя
                            charcnt++;
                        }
                        item_dbsmx_to_find = eqlist.Substring(i - charcnt, charcnt); // берём символы с i(текущего полжения первого разделителя) и вычтем charcnt
                            break;
                        }
                    lastcnt++;
                }
            }
        }
        return item_dbsmx_to_find;
    }

    void LodoutItems_Reload()
    {
    }

    /// <summary>
    /// Вызывается каждый расчётный фрейм если скрипт включён.
    //  FixedUpdate вызывается однажды за цикл механики, в противоположность Update, который просчитывается один раза за любой цикл рендеринга.
    /// </summary>
    void FixedUpdate()
    {
        if (isHangar)
        {
            // Start runs before the first FixedUpdate, so the slot fields already hold the lodout
            // parts when LoadLastEquip falls back to them.
            if (!vehicleLoaded)
            {

                vehicleLoaded = true;
                LoadLastEquip();
            }
        }
    }
    #endregion

    /// <summary>
    /// Equips the five slot fields by database index without moving the camera; save stays at its
    /// default true, so each part also rewrites the last equipment. Every slot must be set and
    /// carry a BB_Item.
    /// </summary>
    void LoadFirsGameQuip()
    {
        Debug.LogError("Load Fist");
        UseItemByDBX(Ship.GetComponent<BB_Item>().GetDBidx(), string.Empty, false);
        UseItemByDBX(PrimaryWeapon.GetComponent<BB_Item>().GetDBidx(), string.Empty, false);
        UseItemByDBX(SecondaryWeapon.GetComponent<BB_Item>().GetDBidx(), string.Empty, false);
        UseItemByDBX(Ability.GetComponent<BB_Item>().GetDBidx(), string.Empty, false);
        UseItemByDBX(ShipMaterial.GetComponent<BB_Item>().GetDBidx(), string.Empty, false);
    }

    public void LoadLastEquip()
    {
        // PHP_OFFLINE restores from BB_PlayerInfo's separator string, and every other mode
        // restores from BB_LastEquipBehaviour; both fall back to LoadFirsGameQuip when nothing is
        // stored.
        if (GlobalSettings.DatabaseMode == DatabaseMode.PHP_OFFLINE)
        {
            if (BB_PlayerInfo.instance == null)
            {
                LoadFirsGameQuip();
                return;
            }
            
            // востанoвление оффлайн зашруженного лобби
            string eqlist = BB_PlayerInfo.instance.GetLastEquip();
            if (string.IsNullOrEmpty(eqlist))
            {
                LoadFirsGameQuip();
                return;
            }
            
            // Fields 1 to 5 are ship, primary, secondary, material and ability, the order
            // SaveLastEquip writes; the match comes from the smx value unless an item's index
            // equals "noDbx". These calls keep save true, so each restored part saves again.
            UseItemByDBX("noDbx", GetEq(eqlist, 1), false);
            UseItemByDBX("noDbx", GetEq(eqlist, 2), false);
            UseItemByDBX("noDbx", GetEq(eqlist, 3), false);
            UseItemByDBX("noDbx", GetEq(eqlist, 4), false);
            UseItemByDBX("noDbx", GetEq(eqlist, 5), false);
        }
        else
        {
            
            // When every stored entry is empty, the slot fields are equipped and then written back
            // so the next load finds them.
            var loadnew = _lastEquipBehaviour.CheckAllEmpty();


            if (loadnew)
            {
                LoadFirsGameQuip();
                _lastEquipBehaviour.SaveAll();
                return;
            }
            var allItems = _lastEquipBehaviour.GetLastEquip();

            foreach (var i in allItems)
            {
                var idx = i._value;

                // An entry with no value aborts the restore with an exception naming its type;
                // parts applied before it stay applied.
                if (string.IsNullOrEmpty(idx))
                    throw new NullReferenceException("Equip is null: "+i.Type);

                // Restores without camera or sound and with save false, so replaying the saved
                // list does not rewrite it.
                UseItemByDBX(idx, string.Empty, false, false, false);
            }
        }

    }

    string GetItemDBsmxFromGO(GameObject item)
    {
        return item.GetComponent<BB_Item>().GetDBsmx();
    }

    public void SaveLastEquip()
    {
        // OFFLINE mode saves through BB_LastEquipBehaviour; every other mode builds a
        // separator-wrapped smx list from lodout data and pushes it to BB_PlayerInfo and
        // PhpVersionTest.I, and PHP_OFFLINE also stores it in the profile object. The result has
        // the shape ",S,P,W,C,A," with ship, primary, secondary, material and ability in that
        // order, which is what lets GetEq index 1 return the ship. All five lodout parts must be
        // set.
        if (GlobalSettings.DatabaseMode == DatabaseMode.OFFLINE)
        {
            if (_lastEquipBehaviour != null)
                _lastEquipBehaviour.SaveAll();
        }
        else
        {
            string devider = ",";
            string smx = String.Empty;
            smx = devider + GetItemDBsmxFromGO(BB_LodoutData.instance.GetShip()) +
                devider + GetItemDBsmxFromGO(BB_LodoutData.instance.GetPrimaryWeapon()) +
                devider + GetItemDBsmxFromGO(BB_LodoutData.instance.GetSecondaryWeapon()) +
                devider + GetItemDBsmxFromGO(BB_LodoutData.instance.GetMaterial()) +
                devider + GetItemDBsmxFromGO(BB_LodoutData.instance.GetAbility()) +
                devider;
            BB_PlayerInfo.instance.SetLastEquip(smx);
            PhpVersionTest.I.SetSMX(smx);

            if (GlobalSettings.DatabaseMode == DatabaseMode.PHP_OFFLINE)
            {
                Kostyl.profile_from_json.smx = smx;
            }
        }
    }

    //Logic
    public bool ChangeShip(string c)
    {
        return ChangeShipLogic(c);
    }
    
    /// <summary>
    /// Matches any BB_Item in lodout Items by GameObject name, without the class and active checks
    /// the other Change*Logic methods make, and applies the first match; it returns false when no
    /// name matches. Here useFx controls only the sound.
    /// </summary>
    public bool ChangeShipLogic(string c, bool useFx = true, bool skipBuyed = false, bool save = true)
    {
        foreach (GameObject item in BB_LodoutData.instance.Items)
        {
            GameObject o = item.gameObject;
            BB_Item Item = o.GetComponent<BB_Item>();
            if (Item != null)
                if (o.name == c)
                {
                        if (Vehicle != null)
                        {
                            Vehicle.Vehicle_ChangeShip(o, c);
                        }

                        // Lodout data is updated whether or not save is true, so later reads of
                        // lodout data see this ship.
                        BB_LodoutData.instance.SaveShip(o);

                        if (useFx)
                            if (_ChangePrimarySound != null)
                                BB_AudioSys.instance.Play(_ChangePrimarySound, Camera.main.transform);

                        LodoutItems_Reload();

                        if (save)
                            SaveLastEquip();

                        Utilities.Collec();

                        // Applies the current color to the vehicle again after its ship changed,
                        // without sound; with save true this saves the last equipment a second
                        // time.
                        GameObject color = BB_LodoutData.instance.GetColor();
                        if (color != null)
                        {
                            ChangeColorLogic(color.GetComponent<BB_Item>().name, false, skipBuyed, save);
                        }

                        return true;
                }
        }

        return false;
    }

    bool CheckSupportItem(GameObject CurItem)
    {


        var item = CurItem.GetComponent<BB_Item>();

        if (item.ShipSupport(BB_LodoutData.instance.GetShip()))
            return true;

        return false;
    }

    public bool ChangePrimary(string c)
    {
        return ChangePrimaryLogic(c);
    }
    /// <summary>
    /// Only an inactive PrimaryWeapon item with the given name qualifies; an item already active in
    /// the hierarchy counts as equipped, and the method returns false.
    /// </summary>
    public bool ChangePrimaryLogic(string c, bool useFx = true, bool skipBuyed = false, bool save = true)
    {
        foreach (GameObject item in BB_LodoutData.instance.Items)
        {
            GameObject o = item as GameObject;
            BB_Item Item = o.GetComponent<BB_Item>();
            if (Item != null)
                if (Item.GetClass() == "PrimaryWeapon")
                    if (!Item.gameObject.activeInHierarchy) // Не заменяем должсено быть уже установлено
                        if (o.name == c)
                        {
                                if (Vehicle != null)
                                {
                                    Vehicle.Vehicle_ChangePrimaryWeapon(o);
                                }

                                BB_LodoutData.instance.SavePrimaryWeapon(o);

                                if (useFx)
                                    if (_ChangePrimarySound != null)
                                        BB_AudioSys.instance.Play(_ChangePrimarySound, Camera.main.transform);

                                if (save)
                                    SaveLastEquip();
                                return true;
                        }
        }
        return false;
    }
    public bool ChangeSecondary(string c)
    {
        return ChangeSecondaryLogic(c);
    }

    /// <summary>
    /// Same checks as ChangePrimaryLogic but for SecondaryWeapon; the name compared is the
    /// BB_Item's, which is its GameObject's name.
    /// </summary>
    public bool ChangeSecondaryLogic(string c, bool useFx = true, bool skipBuyed = false, bool save = true)
    {
        foreach (GameObject item in BB_LodoutData.instance.Items)
        {
            GameObject o = item as GameObject;
            BB_Item Item = o.GetComponent<BB_Item>();
            if (Item != null)
                if (Item.GetClass() == "SecondaryWeapon")
                    if (!Item.gameObject.activeInHierarchy) // Не заменяем должсено быть уже установлено
                        if (Item.name == c)
                        {
                                if (Vehicle != null)
                                {
                                    Vehicle.Vehicle_ChangeSecondaryWeapon(o);
                                }

                                BB_LodoutData.instance.SaveSecondaryWeapon(o);

                                if (useFx)
                                    if (_ChangeSecondarySound != null)
                                        BB_AudioSys.instance.Play(_ChangeSecondarySound, Camera.main.transform);


                                if (save)
                                    SaveLastEquip();

                                return true;
                        }
        }
        return false;
    }
    public bool ChangeColor(string c)
    {
        return ChangeColorLogic(c);
    }

    /// <summary>
    /// The vehicle receives the color's database index rather than the object, and the sound plays
    /// at volume 0.6.
    /// </summary>
    public bool ChangeColorLogic(string c,bool useFx = true,bool skipBuyed = false,bool save = true)
    {
        foreach (GameObject item in BB_LodoutData.instance.Items)
        {
            GameObject o = item as GameObject;
            BB_Item Item = o.GetComponent<BB_Item>();
            if (Item != null) 
                if (Item.GetClass() == "Color")
                    if (!Item.gameObject.activeInHierarchy) // Не заменяем должсено быть уже установлено
                        if (o.name == c)
                        {
                                if (Vehicle != null)
                                {
                                    Vehicle.Vehicle_ChangeMaterial_MP(Item.GetDBidx(), null);
                                }

                                BB_LodoutData.instance.SaveMaterial(o);

                                if (useFx)
                                    if (_ColorPrimarySound != null)
                                        BB_AudioSys.instance.Play(_ColorPrimarySound, Camera.main.transform, 0.6f);


                                if (save)
                                    SaveLastEquip();

                                Utilities.Collec();

                                return true;

                        }
        }
        return false;
    }
    public bool ChangeAbility(string c)
    {
        return ChangeAbilityLogic(c);
    }

    /// <summary>
    /// With useFx the ability is also used once on the vehicle; no sound plays for abilities.
    /// </summary>
    public bool ChangeAbilityLogic(string c, bool useFx = true, bool skipBuyed = false, bool save = true)
    {
        foreach (GameObject o in BB_LodoutData.instance.Items)
        {
            BB_Item Item = o.GetComponent<BB_Item>();
            if (Item != null)
                if (Item.GetClass() == "Ability")
                    if(!Item.gameObject.activeInHierarchy) // Не заменяем должсено быть уже установлено
                        if (o.name == c)
                        {
                                if (Vehicle != null)
                                {
                                    Vehicle.Vehicle_ChangeAbility_MP(o.name, null);

                                    if(useFx)
                                        Vehicle.Vehicle_UseAbility_MP(o.name, null);
                                }

                                BB_LodoutData.instance.SaveAbility(o);

                                if (save)
                                    SaveLastEquip();

                                return true;
                        }
        }
        return false;
    }

    //CameraModes
    public void SetPlaneCusimozeMode()
    {
        // Если это не ангар, нехуй камеру устанавливать
        if (!isHangar) return;

        // Camera modes are 0 for the ship, 1 for secondary, 2 for primary and 3 for both ability
        // and color; only modes 0 and 1 check that the camera exists.
        if (BB_LodoutCamera.instance != null)
            BB_LodoutCamera.instance.SetCameraLookMode(0);
    }
    public void SetSecondaryWeaponsCusimozeMode()
    {
        if (BB_LodoutCamera.instance != null)
            BB_LodoutCamera.instance.SetCameraLookMode(1);
    }
    public void SetPrimaryWeaponCusimozeMode()
    {
        BB_LodoutCamera.instance.SetCameraLookMode(2);
    }
    public void SetAbilityCusimozeMode()
    {
        BB_LodoutCamera.instance.SetCameraLookMode(3);
    }
    public void SetColorCusimozeMode()
    {
        BB_LodoutCamera.instance.SetCameraLookMode(3);
    }

    //Getters
    public GameObject GetShip()
    {
        return Ship;
    }
    public GameObject GetPrimaryWeapon()
    {
        return PrimaryWeapon;
    }
    public GameObject GetSecondaryWeapon()
    {
        return SecondaryWeapon;
    }
    public GameObject GetMaterial()
    {
        return ShipMaterial;
    }
    public GameObject GetAbility()
    {
        return Ability;
    }

    //Setters
    public void SetShip(GameObject w)
    {
        Ship = w;
    }
    public void SetPrimaryWeapon(GameObject w)
    {
        PrimaryWeapon = w;
    }
    public void SetSecondaryWeapon(GameObject w)
    {
        SecondaryWeapon = w;
    }
    public void SetMaterial(GameObject w)
    {
        ShipMaterial = w;
    }
    public void SetAbility(GameObject w)
    {
        Ability = w;
    }

    /// <summary>
    /// Returns the first lodout item with a BB_Item whose GameObject name equals name, or null; the
    /// match goes by name, not class.
    /// </summary>
    public GameObject GetItemFromClass(string name)
    {
        foreach (GameObject o in BB_LodoutData.instance.Items)
        {
            GameObject Item = o as GameObject;
            BB_Item itm = Item.GetComponent<BB_Item>();
            if (itm != null)
                if (Item.name == name)
                {
                    return Item;
                }
        }
        return null;
    }

    public void MarketItems_Reload()
    {
    }
    public void ItemBuy(string itemIdx = "item_h_m201", int price = 0, int priceGold = 0,int cnt = 1)
    {
        // Remembering the index first lets the next OnItemParsed equip the purchase.
        lastItemBuyIdx = itemIdx;
        PhpVersionTest.I.BuyItem(itemIdx,price,priceGold,cnt);
    }



    public void OnFleetCreated()
    {
        // Marks that OnItemParsed must notify the fleet system, then asks for a fresh profile.
        updateFleets = true;
        PhpVersionTest.I.GetProfile(string.Empty);
    }

    public void OnBuyItem()
    {
        Debug.Log("OnBuyItem: ");
        PhpVersionTest.I.GetProfile(string.Empty);
    }

    public Vector3 GetDefaultAircraftPosition()
    {
        return _defaultAircraftPosition;
    }

    public Vector3 GetDefaultAircraftRotation()
    {
        return _defaultAircraftRotation;
    }

    #region Lodout
    public void OnItemParsed()
    {
        // Fleet notification runs first; then a pending purchase is equipped with camera movement
        // and cleared so it is equipped only once, and BB_PlayerInfo refreshes its state.
        // BB_FleetSystem.instance and BB_PlayerInfo.instance must exist when their steps run.
        if (updateFleets)
        {
            // SendMessage calls OnFleetCreated on every component of the fleet system's GameObject
            // that defines it.
            BB_FleetSystem.instance.SendMessage("OnFleetCreated");
            updateFleets = false;
        }

        MarketItems_Reload();
        LodoutItems_Reload();

        //Set New Equip Part
        if (!string.IsNullOrEmpty(lastItemBuyIdx))
        {
            UseItemByDBX(lastItemBuyIdx, string.Empty, true);
            lastItemBuyIdx = string.Empty;
            Debug.Log("TES REPARSED");
        }


        BB_PlayerInfo.instance.CheckOperation();
        BB_PlayerInfo.instance.ResetMainUI();
    }
    #endregion

    public void UpdateUpgrades()
    {
        Vehicle.Vehicle_UpdateUpgrade();
    }

    public void SetLastItemDbx(string idx)
    {
        lastItemBuyIdx = idx;
    }

    /// <summary>
    /// Scans every loaded GameObject, inactive ones and prefabs included, for a BB_Item whose index
    /// equals idx or whose smx equals smx, and stops at the first such item that is not active in
    /// the hierarchy, whether or not its change succeeds. The class string picks the Change*Logic
    /// call, useCamera doubles as its useFx, and the camera mode switches only on success; unknown
    /// classes are ignored.
    /// </summary>
    public void UseItemByDBX(string idx, string smx = "", bool useCamera = true, bool skipBuyed = false, bool save = true)
    {
        UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        foreach (UnityEngine.Object o in objs)
        {
            GameObject Item = o as GameObject;
            BB_Item itemInfo = Item.GetComponent<BB_Item>();
            if (itemInfo != null)
                if (itemInfo.GetDBidx() == idx || itemInfo.GetDBsmx() == smx)
                    if (!itemInfo.gameObject.activeInHierarchy) // Не заменяем должсено быть уже установлено
                    {
                        switch (itemInfo.GetClass())
                        {
                            case "Ship":
                                // SetPlaneCusimozeMode also checks isHangar, so ship changes
                                // outside the hangar leave the camera alone.
                                if (ChangeShipLogic(Item.name, useCamera, skipBuyed, save) && useCamera)
                                    SetPlaneCusimozeMode();
                                break;
                            case "PrimaryWeapon":
                                if (ChangePrimaryLogic(Item.name, useCamera, skipBuyed, save) && useCamera)
                                    SetPrimaryWeaponCusimozeMode();
                                break;
                            case "SecondaryWeapon":
                                if (ChangeSecondaryLogic(Item.name, useCamera, skipBuyed, save) && useCamera)
                                    SetSecondaryWeaponsCusimozeMode();
                                break;
                            case "Color":
                                if (ChangeColorLogic(Item.name, useCamera, skipBuyed, save) && useCamera)
                                    SetColorCusimozeMode();
                                break;
                            case "Ability":
                                if (ChangeAbilityLogic(Item.name, useCamera, skipBuyed, save) && useCamera)
                                    SetAbilityCusimozeMode();
                                break;
                            default:
                                break;
                        }
                        break;
                    }
        }
    }
    public void OnPreviewStart()
    {
    }

    public void OnPreviewStop()
    {
            // Re-equips the part stored by PreviewItem with the default camera and save settings,
            // so the restored part is saved again.
            if (GetLastPreviewable() != string.Empty)
        {
            UseItemByDBX(LastPewviewableItemIdx, string.Empty);
            LastPewviewableItemIdx = string.Empty;
        }
    }

    public void PreviewItem(string idx, string smx)
    {
        // Before equipping the preview, the index of the currently equipped part of the same class
        // is stored for OnPreviewStop; if no item matches idx, the previous stored index is kept.
        UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        foreach (UnityEngine.Object o in objs)
        {
            GameObject Item = o as GameObject;
            BB_Item itemInfo = Item.GetComponent<BB_Item>();
            if (itemInfo != null)
                if (itemInfo.GetDBidx() == idx)
                    switch (itemInfo.GetClass())
                    {
                        case "Ship":
                            LastPewviewableItemIdx = BB_LodoutData.instance.GetShip().GetComponent<BB_Item>().GetDBidx();
                            break;
                        case "PrimaryWeapon":
                            LastPewviewableItemIdx = BB_LodoutData.instance.GetPrimaryWeapon().GetComponent<BB_Item>().GetDBidx();
                            break;
                        case "SecondaryWeapon":
                            LastPewviewableItemIdx = BB_LodoutData.instance.GetSecondaryWeapon().GetComponent<BB_Item>().GetDBidx();
                            break;
                        case "Color":
                            LastPewviewableItemIdx = BB_LodoutData.instance.GetMaterial().GetComponent<BB_Item>().GetDBidx();
                            break;
                        case "Ability":
                            LastPewviewableItemIdx = BB_LodoutData.instance.GetAbility().GetComponent<BB_Item>().GetDBidx();
                            break;
                        default:
                            break;
                    }
        }
        Debug.Log("Preview Process: Saved Last: " + LastPewviewableItemIdx);
        // skipBuyed true puts the item on even if it was not bought; save false keeps it out of
        // the last equipment.
        UseItemByDBX(idx, smx, true,true,false); // Принудительно ставим даже если не куплено

        // Requires BB_LodoutCamera.instance to exist.
        BB_LodoutCamera.instance.SetCustomizeRotateMode(true);

    }
    public string GetLastPreviewable()
    {
        return LastPewviewableItemIdx;
    }


    //Menu
    public void GetAllLeaders()
    {
        // The first call requests leaders; once OnGetLeaders has run, later calls go straight to
        // OnGetLeaders.
        if (!LeadersSeted)
        {
            PhpVersionTest.I.GetLeads();
        }
        else
        {
            OnGetLeaders();

        }
    }

    public void OnGetLeaders()
    {
        LeadersSeted = true;
    }

    public void OnNameChanged()
    {
        // Reloads the scene at build index 0.
        Application.LoadLevel(0);
    }

    public void OnPremiumGeted()
    {
        PhpVersionTest.I.GetProfile();
    }

    /// <summary>
    /// Check if item is missing and create alert if it is
    /// </summary>
    /// <returns></returns>
    public bool CheckPlayerInventory()
    {
        // Returns false and opens the message box whenever lodout data says battle can't start;
        // accepting runs OnAcceptRemoveAllUnhaveItems, and the return value does not wait for the
        // player's choice.
        bool playerInventoryStatus = BB_LodoutData.instance.CanStartBattle();
        //check and remove unexist items
        if (!playerInventoryStatus)
        {
            if (_messageBox != null)
                _messageBox.ShowMessageBox(ScriptLocalization.Get("WARNING"), ScriptLocalization.Get("Error with player items"),
                                   MainMenuUiMessageBoxType.MessageChoose, OnAcceptRemoveAllUnhaveItems);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Проверяет все предусловия для вылета
    /// </summary>
    /// <returns></returns>
    public bool CheckPlayerAircraft()
    {
        bool fuelStatus = true;

        // Fuel is checked on whichever VehShip the scene search finds, not on the Vehicle field;
        // with none found the check passes.
        VehShip playerAircraft = FindObjectOfType<VehShip>();

        if (playerAircraft != null)
        {
            fuelStatus = playerAircraft._ship.Fuel.IsReadyForLaunch();
        }

        if (!fuelStatus)
        {
            if (_messageBox != null)
                _messageBox.ShowMessageBox(ScriptLocalization.Get("FUEL WARNING"), ScriptLocalization.Get("No fuel"),
                                   MainMenuUiMessageBoxType.MessageChoose, OnAcceptFuelFast);

            return false;
        }

        return true;
    }

    private void OnAcceptRemoveAllUnhaveItems()
    {
        // Replaces parts the player doesn't own, then starts the game through the player panel
        // when one exists.
        ChangeToBestEquipment();

        MainMenuUiPlayerPanelBehaviour aircraftFuel = FindObjectOfType<MainMenuUiPlayerPanelBehaviour>();
        if (aircraftFuel != null)
        {
            aircraftFuel.PlayGame();
        }
    }

    private void OnAcceptFuelFast()
    {
        // The inventory check runs again first, so a missing item opens its own box instead of
        // refueling.
        if (CheckPlayerInventory())
        {
            MainMenuUiAircraftFuel aircraftFuel = FindObjectOfType<MainMenuUiAircraftFuel>();
            if (aircraftFuel != null)
            {
                aircraftFuel.OnCallRefuelNow();
            }

            MainMenuUiPlayerPanelBehaviour panelBehaviour = FindObjectOfType<MainMenuUiPlayerPanelBehaviour>();
            if (panelBehaviour != null)
            {
                panelBehaviour.PlayGame();
            }
        }
    }

    public void ChangeToBestEquipment()
    {
        // Builds the owned BB_Items from inventory ids, skipping empty ids and ids lodout data
        // cannot resolve, then fixes each category in the order ship, primary, secondary, ability,
        // color; it throws when no owned item resolves.
        var allInventory = _inventory.GetAllPlayerItems();

        var data = BB_LodoutData.instance;

        var playerItems = new List<BB_Item>();

        //create list of player items
        foreach (var i in allInventory)
        {
            if (string.IsNullOrEmpty(i._id))
                continue;
            var item = data.GetItemById(i._id);

            if (item == null)
                continue;

            var bbitem = item.GetComponent<BB_Item>();
            if (bbitem != null)
            {
                playerItems.Add(bbitem);
            }
        }

        //check null items

        if (playerItems.Count == 0)
            throw new NullReferenceException("Mo items matches ships");

        UseBestItemFromListByCategory(playerItems, ItemClass.SHIP);
        UseBestItemFromListByCategory(playerItems, ItemClass.PRIMARYWEAPON);
        UseBestItemFromListByCategory(playerItems, ItemClass.SECONDARYWEAPON);
        UseBestItemFromListByCategory(playerItems, ItemClass.ABILITY);
        UseBestItemFromListByCategory(playerItems, ItemClass.COLOR);
    }

    private void UseBestItemFromListByCategory(List<BB_Item> _allItems, ItemClass category = ItemClass.SHIP)
    {
        // Leaves the category alone when the player owns its selected item; otherwise it picks the
        // owned item of that category with the highest cost magnitude, e.g. costs 40, 100 and 250
        // sort ascending and Last picks 250. With no owned item in the category, Last throws
        // InvalidOperationException, and each candidate needs a CurrencyOffer.
        var slider = FindObjectOfType<MainMenuUiAircraftSliderMenu>();

        var data = BB_LodoutData.instance;

        GameObject o = null;
        switch (category)
        {
            case ItemClass.SHIP:
                o = data.GetShip();
                break;

            case ItemClass.PRIMARYWEAPON:
                o = data.GetPrimaryWeapon();
                break;

            case ItemClass.SECONDARYWEAPON:
                o = data.GetSecondaryWeapon();
                break;

            case ItemClass.ABILITY:
                o = data.GetAbility();
                break;

            case ItemClass.COLOR:
                o = data.GetColor();
                break;
        }

        // Throws when lodout data has no selected item for the category.
        if (o == null)
            throw new NullReferenceException("No selected item");

        if (!_inventory.HaveItem(o.GetComponent<BB_Item>().GetDBidx()))
        {
            //find best item in player items that category
            var itemFromCategory = _allItems.Where(go => go._itemClass == category).ToList();

            bool notclicked = false;

            itemFromCategory = itemFromCategory.OrderBy(go => go.GetComponent<CurrencyOffer>().GetCostMagnitude()).ToList();

            var lastItem = itemFromCategory.Last();

            // When the slider menu shows this category, selecting the item in the slider replaces
            // the direct equip.
            if (slider != null)
                if (slider.SortCategory == category)
                {
                    slider.SelectScrollViewitem(slider.GetScrollViewWithItem(lastItem));
                    notclicked = true;
                }

            if (!notclicked)
                UseItemByDBX(lastItem.GetComponent<BB_Item>().GetDBidx());
        }
    }


}
