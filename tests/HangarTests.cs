/*
 * Builds a hangar by hand and checks how BB_Customizer fits items to the hangar aircraft, writes
 * them to BB_LodoutData, and saves or restores the last loadout. OFFLINE mode saves through
 * BB_LastEquipBehaviour; PHP_OFFLINE mode saves through a server started on loopback port 18081.
 * Each test first calls Hangar or Serve, which create every object the helpers read, and Item
 * registers each prefab in items under its DB index. Fitted reports what the aircraft carries,
 * Slots what the loadout data holds and Stored what the offline store keeps, each as a comma list
 * in slot order. Server replies arrive later, so Until pumps frames and sleeps until a condition
 * holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class HangarTests : SceneTest, IDisposable
{
    CurrencyBehaviour wallet;
    /// <summary>
    /// Set only by Serve, so Dispose stops the server only when one was started.
    /// </summary>
    bool served;
    BB_Customizer cz;
    BB_LodoutData data;
    VehShip veh;
    BlackBirdPlayerInventory inv;
    MainMenuUiMessageBox box;
    /// <summary>
    /// Item prefabs keyed by DB index, filled by Item and read by Equip and the assertions.
    /// </summary>
    readonly Dictionary<string, GameObject> items = new Dictionary<string, GameObject>();

    // The hangar scene as it would hold it: item prefabs, loadout data (defaults *_a), profile,
    // wallet, message box, camera, the hangar aircraft and the customizer.
    void Hangar(DatabaseMode mode)
    {
        // The database mode is global and is set before any component that reads it is created.
        GlobalSettings.DatabaseMode = mode;
        // A fresh ProfileJson, so no profile from an earlier test carries over.
        Kostyl.profile_from_json = new ProfileJson();
        data = Ui<BB_LodoutData>("lodout");
        // Two ships, three primaries costing 100, 500 and 900, two secondaries, two colours and
        // two abilities.
        data.Ships = new[] { Item("s_a", ItemClass.SHIP, 100), Item("s_b", ItemClass.SHIP, 200) };
        data.PrimaryWeapons = new[] { Item("g_a", ItemClass.PRIMARYWEAPON, 100), Item("g_b", ItemClass.PRIMARYWEAPON, 500), Item("g_c", ItemClass.PRIMARYWEAPON, 900) };
        data.SecondaryWeapons = new[] { Item("m_a", ItemClass.SECONDARYWEAPON, 100), Item("m_b", ItemClass.SECONDARYWEAPON, 200) };
        data.Colors = new[] { Item("c_a", ItemClass.COLOR, 100), Item("c_b", ItemClass.COLOR, 200) };
        data.Abilities = new[] { Item("ab_a", ItemClass.ABILITY, 100), Item("ab_b", ItemClass.ABILITY, 200) };
        Equip(data, "s_a", "g_a", "m_a", "c_a", "ab_a");

        GameObject cam = new GameObject("camera");
        // Tagged MainCamera so that Unity's main-camera lookup finds it.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<BB_LodoutCamera>();

        GameObject menu = new GameObject("menu");
        menu.AddComponent<BB_PlayerInfo>();
        inv = menu.AddComponent<BlackBirdPlayerInventory>();
        wallet = menu.AddComponent<CurrencyBehaviour>();
        // Only these three currencies exist; the tests read SOFT.
        wallet._currencies = new List<Currency> { new Currency { Type = CurrencyType.SOFT }, new Currency { Type = CurrencyType.HARD }, new Currency { Type = CurrencyType.EXPIRIENCE } };
        menu.AddComponent<BB_RequestOperator>();
        menu.AddComponent<PhpVersionTest>();
        menu.AddComponent<MainMenuUiPlayerPanelBehaviour>();
        menu.AddComponent<MainMenuUiAircraftFuel>();
        box = MessageBox();

        GameObject v = new GameObject("hangar_aircraft");
        // Built inactive and switched on only after the customizer is ready, so both start with
        // every field filled; the 135° yaw is what M1 checks survives refits.
        v.SetActive(false);
        v.transform.rotation = Quaternion.Euler(0f, 135f, 0f);
        veh = v.AddComponent<VehShip>();
        veh.isHangar = true;
        // One slot each for the primary and the secondary weapon.
        veh.PrimaryWeapons = new GameObject[1];
        veh.SecondaryWeapons = new GameObject[1];
        veh.Aero = new GameObject("aero");
        veh.Aero.transform.parent = v.transform;
        veh.Aero.AddComponent<Animation>();
        v.AddComponent<Player>();
        v.AddComponent<PhotonView>().ownerId = PhotonNetwork.player.ID;
        v.AddComponent<FireableObjects>();
        v.AddComponent<SphereCollider>();

        GameObject c = new GameObject("customizer");
        // The customizer is built inactive as well; the aircraft is activated before it.
        c.SetActive(false);
        cz = c.AddComponent<BB_Customizer>();
        cz.Vehicle = veh;
        c.AddComponent<BB_LastEquipBehaviour>();
        v.SetActive(true);
        c.SetActive(true);
    }

    // The hangar with the game server stand-in on loopback.
    void Serve()
    {
        // GameServer.Start returns the URL the client must use; the hangar is then built in
        // PHP_OFFLINE mode.
        GlobalSettings.ServerUrl = GameServer.Start(18081);
        served = true;
        Hangar(DatabaseMode.PHP_OFFLINE);
    }

    public new void Dispose()
    {
        if (served)
            GameServer.Stop();
        // Restores the default server URL for the next test.
        GlobalSettings.ServerUrl = "http://127.0.0.1:8080/";
        base.Dispose();
    }

    static void Until(Func<bool> done)
    {
        // Up to 1000 rounds of one frame plus a 5 ms sleep, at least five seconds, for a reply to
        // come back; the final assertion fails the test if the condition never held.
        for (int i = 0; i < 1000 && !done(); i++)
        {
            EngineHost.Frame();
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    GameObject Item(string idx, ItemClass cls, int cost)
    {
        // Each item is a prefab named item_<idx> with smx x<idx>; the Change* methods take this
        // name, UseItemByDBX the bare idx.
        GameObject go = new GameObject("item_" + idx);
        EngineHost.MarkPrefab(go);
        BB_Item item = go.AddComponent<BB_Item>();
        item._dbIdx = idx;
        item._dbSmx = "x" + idx;
        item._itemClass = cls;
        // One cost entry, the item's price.
        go.AddComponent<CurrencyOffer>()._costs.Add(new CurrencyCost { Cost = cost });
        // Ships get a MeshRenderer whose material shows the paint. Each colour gets its own
        // Material, so Fitted can tell colours apart by reference. Anything that is not a ship,
        // colour or ability gets a VehWeapon.
        if (cls == ItemClass.SHIP)
        {
            go.AddComponent<Ship>();
            go.AddComponent<ShipCamo>();
            go.AddComponent<ShipChassing>();
            go.AddComponent<MeshRenderer>();
        }
        else if (cls == ItemClass.COLOR)
            go.AddComponent<ItemShipCamouflage>().Camouflage = new Material();
        else if (cls == ItemClass.ABILITY)
            go.AddComponent<BB_Ability_Base>();
        else
            go.AddComponent<VehWeapon>();
        items[idx] = go;
        return go;
    }

    void Equip(BB_LodoutData d, params string[] idx)
    {
        // Indices come in slot order (ship, primary, secondary, colour, ability); an unknown index
        // throws KeyNotFoundException.
        d.SaveShip(items[idx[0]]);
        d.SavePrimaryWeapon(items[idx[1]]);
        d.SaveSecondaryWeapon(items[idx[2]]);
        d.SaveMaterial(items[idx[3]]);
        d.SaveAbility(items[idx[4]]);
    }

    static string Idx(Component c)
    {
        // A null component, by Unity's equality, gives "-"; otherwise the item's DB idx.
        return c == null ? "-" : c.GetComponent<BB_Item>().GetDBidx();
    }

    // What the hangar aircraft carries, and what the loadout data holds, as "ship,primary,secondary,color,ability".
    string Fitted()
    {
        Material paint = veh._ship.GetComponent<Renderer>().sharedMaterial;
        // The paint is matched by reference against each colour item's Camouflage; no match gives
        // "-".
        GameObject color = data.Colors.FirstOrDefault(o => o.GetComponent<ItemShipCamouflage>().Camouflage == paint);
        return string.Join(",", Idx(veh._ship), Idx(veh.GetPrimaryWeapons()[0]), Idx(veh.GetSecondaryWeapons()[0]),
            color == null ? "-" : Idx(color.transform), Idx(veh._theAbility.transform));
    }

    string Slots()
    {
        // Reads the five slots of the loadout data through their getters, in slot order.
        return string.Join(",", new[] { data.GetShip(), data.GetPrimaryWeapon(), data.GetSecondaryWeapon(), data.GetColor(), data.GetAbility() }.Select(o => Idx(o.transform)));
    }

    string Stored()
    {
        // The offline store's entries, their _value fields joined with commas.
        return string.Join(",", cz.GetComponent<BB_LastEquipBehaviour>().GetLastEquip().Select(s => s._value));
    }

    [Theory]
    [InlineData(DatabaseMode.OFFLINE)]
    [InlineData(DatabaseMode.PHP_OFFLINE)]
    public void M1_EquipRefitsTheAircraftStoresTheSlotAndSavesTheLoadout(DatabaseMode mode)
    {
        if (mode == DatabaseMode.OFFLINE)
            Hangar(mode);
        else
            Serve();
        // One frame lets the hangar start and fit the saved or default loadout.
        EngineHost.Frame();

        // Each Change* call takes a prefab name and returns true when the item is fitted.
        Assert.True(cz.ChangeShip("item_s_b"));
        Assert.True(cz.ChangePrimary("item_g_b"));
        Assert.True(cz.ChangeSecondary("item_m_b"));
        Assert.True(cz.ChangeColor("item_c_b"));
        Assert.True(cz.ChangeAbility("item_ab_b"));
        EngineHost.Frame();

        Assert.Equal("s_b,g_b,m_b,c_b,ab_b", Fitted());
        Assert.Equal("s_b,g_b,m_b,c_b,ab_b", Slots());
        // The aircraft keeps its 135° yaw after the ship change.
        Assert.Equal(135f, veh.transform.eulerAngles.y, 2);
        if (mode == DatabaseMode.OFFLINE)
            Assert.Equal("s_b,g_b,m_b,c_b,ab_b", Stored());
        else
        {
            // In PHP_OFFLINE the loadout is the items' smx values between commas, with a leading
            // and a trailing comma; it then reaches the server's player profile, which Until waits
            // for.
            Assert.Equal(",xs_b,xg_b,xm_b,xc_b,xab_b,", BB_PlayerInfo.instance.GetLastEquip());
            Until(() => GameServer.GetProfile("player").smx == ",xs_b,xg_b,xm_b,xc_b,xab_b,");
        }

        // By DB idx, as the shop and lists do; a ship change keeps the paint.
        cz.UseItemByDBX("s_a");
        // The ship goes back to s_a while the colour stays c_b.
        cz.UseItemByDBX("g_c");
        EngineHost.Frame();
        Assert.Equal("s_a,g_c,m_b,c_b,ab_b", Fitted());
        Assert.Equal("s_a,g_c,m_b,c_b,ab_b", Slots());
    }

    [Fact]
    public void M1_EquipRefusesAnUnknownNameAndAnItemOfAnotherSlot()
    {
        Hangar(DatabaseMode.OFFLINE);
        EngineHost.Frame();

        // An unknown name, a secondary offered as primary and an ability offered as colour are all
        // refused, and the data keeps the defaults.
        Assert.False(cz.ChangeShip("item_none"));
        Assert.False(cz.ChangePrimary("item_m_b"));
        Assert.False(cz.ChangeColor("item_ab_b"));
        Assert.Equal("s_a,g_a,m_a,c_a,ab_a", Slots());
    }

    [Theory]
    [InlineData(DatabaseMode.OFFLINE)]
    [InlineData(DatabaseMode.PHP_OFFLINE)]
    public void M2_FirstLaunchEquipsTheDefaultsAndSavesThem(DatabaseMode mode)
    {
        Hangar(mode);
        // With nothing saved yet, the first frame fits the defaults and stores them, locally or as
        // the smx string.
        EngineHost.Frame();

        Assert.Equal("s_a,g_a,m_a,c_a,ab_a", Fitted());
        if (mode == DatabaseMode.OFFLINE)
            Assert.Equal("s_a,g_a,m_a,c_a,ab_a", Stored());
        else
            Assert.Equal(",xs_a,xg_a,xm_a,xc_a,xab_a,", BB_PlayerInfo.instance.GetLastEquip());
    }

    [Theory]
    [InlineData(DatabaseMode.OFFLINE)]
    [InlineData(DatabaseMode.PHP_OFFLINE)]
    public void M2_FirstHangarStepRestoresTheSavedLoadout(DatabaseMode mode)
    {
        Hangar(mode);
        // Saved in an earlier session.
        if (mode == DatabaseMode.OFFLINE)
        {
            // The b loadout is saved to the store and the data is then put back to the a items, so
            // the b loadout can only come from the store.
            Equip(data, "s_b", "g_b", "m_b", "c_b", "ab_b");
            cz.GetComponent<BB_LastEquipBehaviour>().SaveAll();
            Equip(data, "s_a", "g_a", "m_a", "c_a", "ab_a");
        }
        else
            BB_PlayerInfo.instance.SetLastEquip(",xs_b,xg_b,xm_b,xc_b,xab_b,");

        EngineHost.Frame();

        Assert.Equal("s_b,g_b,m_b,c_b,ab_b", Fitted());
        Assert.Equal("s_b,g_b,m_b,c_b,ab_b", Slots());
    }

    [Fact]
    public void M2_ASavedStringWithFewerFieldsLeavesTheOtherSlots()
    {
        Hangar(DatabaseMode.PHP_OFFLINE);
        // Only ship and primary are in the string; the other three slots keep their defaults.
        BB_PlayerInfo.instance.SetLastEquip(",xs_b,xg_b,");
        EngineHost.Frame();

        Assert.Equal("s_b,g_b,m_a,c_a,ab_a", Slots());
    }

    [Fact]
    public void M2_AnEmptySlotAmongSavedOnesStopsTheRestoreThere()
    {
        Hangar(DatabaseMode.OFFLINE);
        Equip(data, "s_b", "g_b", "m_b", "c_b", "ab_b");
        // The secondary slot is saved empty. Two frames later ship and primary are restored, but
        // secondary, colour and ability stay at the defaults, although colour and ability were
        // saved as b.
        data.SaveSecondaryWeapon(null);
        cz.GetComponent<BB_LastEquipBehaviour>().SaveAll();
        Equip(data, "s_a", "g_a", "m_a", "c_a", "ab_a");

        EngineHost.Frames(2);

        Assert.Equal("s_b,g_b,m_a,c_a,ab_a", Slots());
    }

    [Fact]
    public void M3_PreviewShowsTheItemAndStopPutsTheSlotBack()
    {
        Hangar(DatabaseMode.OFFLINE);
        EngineHost.Frame();

        // PreviewItem fits the secondary at once, without a frame.
        cz.PreviewItem("m_b", "xm_b");
        Assert.Equal("s_a,g_a,m_b,c_a,ab_a", Fitted());

        // After stopping and one frame, aircraft and data show the defaults again and the last
        // previewable is empty.
        cz.OnPreviewStop();
        EngineHost.Frame();
        Assert.Equal("s_a,g_a,m_a,c_a,ab_a", Fitted());
        Assert.Equal("s_a,g_a,m_a,c_a,ab_a", Slots());
        Assert.Equal(string.Empty, cz.GetLastPreviewable());
    }

    void Own(params string[] idx)
    {
        foreach (string i in idx)
            inv.AddPlayerItem(i, 1, false);
    }

    [Fact]
    public void M4_LaunchWithAnUnownedItemFitsTheBestOwnedOneOnAccept()
    {
        Hangar(DatabaseMode.OFFLINE);
        EngineHost.Frame();
        // g_a and g_b are owned, g_c is not.
        Own("s_a", "g_a", "g_b", "m_a", "c_a", "ab_a");
        cz.ChangePrimary("item_g_c");

        // The check fails and opens the message box without requesting a level.
        Assert.False(cz.CheckPlayerInventory());
        Assert.True(box._window.activeSelf);
        Assert.Equal(0, Application.levelLoadRequests);

        // Accepting fits g_b, the costlier of the two owned primaries here, and loads level 1; the
        // check then passes.
        box._acceptButton.onClick.Invoke();

        Assert.Equal("s_a,g_b,m_a,c_a,ab_a", Fitted());
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(cz.CheckPlayerInventory());
    }

    [Fact]
    public void M4_LaunchWithAnEmptyTankRefuelsOnAcceptButAsksForItemsFirst()
    {
        Hangar(DatabaseMode.OFFLINE);
        // The s_a prefab's tank is emptied before the first frame, so the fitted ship starts with
        // no fuel.
        items["s_a"].GetComponent<Ship>().Fuel.Fuel = 0f;
        EngineHost.Frame();
        Own("s_a", "g_a", "m_a", "c_a", "ab_a");
        // m_b is fitted but not owned.
        cz.ChangeSecondary("item_m_b");

        // The fuel prompt comes first; accepting it opens the item prompt without refuelling or
        // launching.
        Assert.False(cz.CheckPlayerAircraft());
        box._acceptButton.onClick.Invoke();

        // The fuel prompt is followed by the item prompt; nothing is launched yet.
        Assert.True(box._window.activeSelf);
        Assert.Equal(0, Application.levelLoadRequests);
        Assert.False(veh._ship.Fuel.IsReadyForLaunch());

        // Accepting the item prompt fits m_a and requests a level while the tank is still empty.
        box._acceptButton.onClick.Invoke();
        Assert.Equal("s_a,g_a,m_a,c_a,ab_a", Fitted());
        Assert.Equal(1, Application.levelLoadRequests);

        // A second check now meets only the empty tank; accepting refuels and requests a second
        // level load.
        Assert.False(cz.CheckPlayerAircraft());
        box._acceptButton.onClick.Invoke();
        Assert.True(veh._ship.Fuel.IsReadyForLaunch());
        Assert.Equal(2, Application.levelLoadRequests);
    }

    [Fact]
    public void M4_BestEquipmentNeedsAnOwnedItemOfTheSlot()
    {
        Hangar(DatabaseMode.OFFLINE);
        EngineHost.Frame();
        // With nothing owned, ChangeToBestEquipment throws NullReferenceException.
        Assert.Throws<NullReferenceException>(() => cz.ChangeToBestEquipment());

        // Owning everything but a primary, plus an index with no item, gives
        // InvalidOperationException instead, and the fitted g_b stays in the data.
        Own("s_a", "m_a", "c_a", "ab_a", "not_an_item");
        cz.ChangePrimary("item_g_b");
        Assert.Throws<InvalidOperationException>(() => cz.ChangeToBestEquipment());
        Assert.Equal("s_a,g_b,m_a,c_a,ab_a", Slots());
    }

    [Fact]
    public void M5_BoughtItemIsEquippedWhenTheProfileComesBack()
    {
        Serve();
        // With 700 on the server profile, buying g_b for 500 leaves 200 once the profile comes
        // back.
        GameServer.GetProfile("player").money = 700;
        EngineHost.Frame();

        cz.ItemBuy("g_b", 500);
        // Waits until the returned profile has put g_b into the primary slot.
        Until(() => data.GetPrimaryWeapon() == items["g_b"]);

        Assert.Equal("s_a,g_b,m_a,c_a,ab_a", Fitted());
        Assert.True(inv.HaveItem("g_b"));
        Assert.Equal(200, (int)wallet.GetCurency(CurrencyType.SOFT).Value);
        // lastItemBuyIdx is cleared once the buy is applied.
        Assert.Equal(string.Empty, cz.lastItemBuyIdx);

        // A buy the backend refuses is not fitted when the profile next comes back.
        cz.ItemBuy("g_c", 900);
        // The server money is set to 150 after the buy call and a fresh profile is requested; SOFT
        // reading 150 means that profile has arrived, and g_c is neither owned nor fitted.
        GameServer.GetProfile("player").money = 150;
        PhpVersionTest.I.GetProfile();
        Until(() => (int)wallet.GetCurency(CurrencyType.SOFT).Value == 150);
        Assert.Equal("s_a,g_b,m_a,c_a,ab_a", Slots());
        Assert.False(inv.HaveItem("g_c"));
    }

    [Fact]
    public void M5_LeadersAreAskedOnlyTheFirstTime()
    {
        Serve();
        // An empty LeadersJson first, so players can only be filled from the server.
        Kostyl.leaders_from_json = new LeadersJson();
        GameServer.GetProfile("ace").frags = 9;
        EngineHost.Frame();

        cz.GetAllLeaders();
        // The profile with 9 frags comes back first.
        Until(() => Kostyl.leaders_from_json.players.Length > 0);
        Assert.Equal("ace", Kostyl.leaders_from_json.players[0].name);

        GameServer.GetProfile("rookie").frags = 20;
        cz.GetAllLeaders();
        // A profile with 20 frags would lead a new list, but after 40 more frames with 5 ms sleeps
        // the list still starts with the first leader, so the second call fetched nothing.
        for (int i = 0; i < 40; i++)
        {
            EngineHost.Frame();
            Thread.Sleep(5);
        }
        Assert.Equal("ace", Kostyl.leaders_from_json.players[0].name);
    }

    [Fact]
    public void M5_ProfileIsAskedAgainOnStartWhenFlagged()
    {
        Serve();
        // The server holds 350 money and an s_b item. With _needToresetProfile set, the first
        // frame clears the flag and requests the profile, whose reply adds s_b and sets SOFT to
        // 350.
        GameServer.GetProfile("player").money = 350;
        GameServer.GetProfile("player").items.Add(new GameServer.Item { _id = "s_b", _count = 1 });
        BB_PlayerInfo.instance._needToresetProfile = true;
        EngineHost.Frame();

        Assert.False(BB_PlayerInfo.instance._needToresetProfile);
        Until(() => inv.HaveItem("s_b"));
        Assert.Equal(350, (int)wallet.GetCurency(CurrencyType.SOFT).Value);
    }

    [Fact]
    public void M6_FleetPanelShowsNoFleetThenTheFleetsName()
    {
        Serve();
        GameObject go = new GameObject("fleet");
        // Built inactive with a hidden no-fleet panel and a label on the fleet panel, then
        // enabled.
        go.SetActive(false);
        BB_FleetSystem fleet = go.AddComponent<BB_FleetSystem>();
        fleet.PanelNoFleet = new GameObject("no_fleet");
        fleet.PanelNoFleet.SetActive(false);
        fleet.PanelFleet = new GameObject("fleet_info");
        fleet.FleetName = fleet.PanelFleet.AddComponent<UILabel>();
        go.SetActive(true);
        EngineHost.Frame();

        // With no fleet in the profile, only the no-fleet panel shows.
        Assert.True(fleet.PanelNoFleet.activeSelf);
        Assert.False(fleet.PanelFleet.activeSelf);

        // The create button; the panel is shown again once the profile holds the fleet.
        go.SendMessage("CreateFleet");
        Until(() => Kostyl.profile_from_json.fleet == "Test");
        // Turning the object off and on makes it read the profile again; the label then shows the
        // name and the panels swap.
        go.SetActive(false);
        go.SetActive(true);
        Until(() => fleet.FleetName.text == "Test");
        Assert.True(fleet.PanelFleet.activeSelf);
        Assert.False(fleet.PanelNoFleet.activeSelf);
    }
}
