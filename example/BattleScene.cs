/*
 * Builds a playable battle in code. BuildPrefabs makes the templates for the ship, gun, bullet,
 * missile launcher, missile and ability. Build wires the game mode, loadout, rewards, wallet,
 * statistics and camera, then creates the player's ship and an AI enemy. NewShip is the one place
 * a ship GameObject is assembled, and AddShip wraps it for extra ships by sending the loadout RPCs
 * and respawning. The prefabs must exist before any ship, and the camera controller before the
 * local player's ship, because NewShip and AddShip read those fields. Run advances the engine by
 * whole fixed steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The battle scene as a Unity scene file and its prefabs would hold it, wired as the inspector
// would wire it. The engine would load it; here it is built in code. No game logic lives here.
public class BattleScene
{
    public GameMode Mode;
    public BB_LodoutData Lodout;
    public BB_Customizer Customizer;
    public VehShip Player;
    public VehShip Enemy;
    public RewardTracker Rewards;
    public CurrencyBehaviour Currency;
    public StatisticTracker Stats;
    public CameraControl CameraControl;
    /// <summary>
    /// Templates made by BuildPrefabs; the loadout arrays in Build point at them, and AddShip sends
    /// their GameObject names in its RPCs.
    /// </summary>
    public GameObject ShipPrefab, GunPrefab, BulletPrefab, MissilePrefab, MissileBulletPrefab, AbilityPrefab;

    // The player's ship at the origin heading +Z, an AI enemy 300 ahead on team 1. No frames run yet.
    public static BattleScene Build()
    {
        BattleScene s = new BattleScene();
        // Must come first: the loadout below and AddShip's RPCs read these prefab fields.
        s.BuildPrefabs();

        GameObject mode = new GameObject("GameMode");
        s.Mode = mode.AddComponent<GameMode>();
        mode.AddComponent<GameModeBase>();
        s.Mode._roundType = RoundType.BB_DEATHMATCH;
        // A single respawn point, a new GameObject left at the origin.
        s.Mode._respawnPoints = new Transform[] { new GameObject("RespawnPoint").transform };

        GameObject lodout = new GameObject("BB_LodoutData");
        s.Lodout = lodout.AddComponent<BB_LodoutData>();
        // Each catalogue holds one item and each equipped slot is that same item, so the only
        // loadout available is the one equipped.
        s.Lodout.Ships = new GameObject[] { s.ShipPrefab };
        s.Lodout.PrimaryWeapons = new GameObject[] { s.GunPrefab };
        s.Lodout.SecondaryWeapons = new GameObject[] { s.MissilePrefab };
        s.Lodout.Abilities = new GameObject[] { s.AbilityPrefab };
        s.Lodout._ship = s.ShipPrefab;
        s.Lodout._primaryWeapon = s.GunPrefab;
        s.Lodout._secondaryWeapon = s.MissilePrefab;
        s.Lodout._ability = s.AbilityPrefab;

        s.Customizer = new GameObject("BB_Customizer").AddComponent<BB_Customizer>();
        s.Customizer.isHangar = false;

        s.Rewards = new GameObject("RewardTracker").AddComponent<RewardTracker>();
        RewardItem kill = new RewardItem("Kill", 0);
        // Each kill earns 50 of the SOFT currency.
        kill._EarningMoney = new List<CurrencyCost> { new CurrencyCost { Type = CurrencyType.SOFT, Cost = 50 } };
        s.Rewards._rewards.Add(kill);

        s.Currency = new GameObject("CurrencyBehaviour").AddComponent<CurrencyBehaviour>();
        // Wallet entries for three currencies, each starting at 0.
        foreach (CurrencyType type in new[] { CurrencyType.SOFT, CurrencyType.HARD, CurrencyType.EXPIRIENCE })
            s.Currency._currencies.Add(new Currency { Type = type, Value = 0 });

        s.Stats = new GameObject("StatisticTracker").AddComponent<StatisticTracker>();

        GameObject cam = new GameObject("Main Camera");
        // The MainCamera tag is what Unity's Camera.main looks for.
        cam.tag = "MainCamera";
        // Matches CameraView0 of a ship at the origin: (0, 4, -16).
        cam.transform.position = new Vector3(0f, 4f, -16f);
        cam.AddComponent<Camera>();
        // Created before the ships because NewShip hands this controller to the ship owned by the
        // local player.
        s.CameraControl = cam.AddComponent<CameraControl>();
        cam.AddComponent<CameraAnimationControl>();
        cam.AddComponent<CameraBright>();

        // Made with NewShip directly and owned by the local player's ID; unlike AddShip, it sends
        // no loadout RPCs and is not respawned here.
        s.Player = s.NewShip("Player", Vector3.zero, PhotonNetwork.player.ID, false, 0);
        // Goes through AddShip with ai true, so its owner ID stays 0 and it gets the AI marker
        // component.
        s.Enemy = s.AddShip("Enemy", new Vector3(0f, 0f, 300f), true, 1);
        return s;
    }

    // Another ship built like the player's. ai: scene-owned and computer-driven; otherwise the
    // ship of another player in the room. Its loadout arrives as its owner's client sends it.
    public VehShip AddShip(string name, Vector3 position, bool ai, int team)
    {
        int owner = 0;
        if (!ai)
        {
            // Registers another player in the room under the ship's name and puts the team in that
            // player's custom properties; the player's ID becomes the ship's owner.
            PhotonPlayer other = PhotonNetwork.HostAddPlayer(name);
            other.SetCustomProperties(new Hashtable { { "team", team } });
            owner = other.ID;
        }

        VehShip ship = NewShip(name, position, owner, ai, team);
        PhotonView view = ship.GetComponent<PhotonView>();
        // Each RPC carries a prefab's GameObject name, the key items are looked up by, to every
        // client.
        view.RPC("Vehicle_SetShip_MP", PhotonTargets.All, ShipPrefab.name);
        view.RPC("Vehicle_WeaponSetPrimary_MP", PhotonTargets.All, GunPrefab.name);
        view.RPC("Vehicle_WeaponSetSecondary_MP", PhotonTargets.All, MissilePrefab.name);
        view.RPC("Vehicle_ChangeAbility_MP", PhotonTargets.All, AbilityPrefab.name);
        // It enters the battle: its owner's client (or the master's AI driver) respawns it.
        ship.Respawn();
        return ship;
    }

    public void Run(float seconds, float dt = 0.02f)
    {
        // Whole frames of dt each: Run(1f) gives 1 / 0.02 = 50 frames, and a span shorter than
        // half a step rounds to 0 frames.
        EngineHost.Frames((int)Math.Round(seconds / dt), dt);
    }

    VehShip NewShip(string name, Vector3 position, int ownerId, bool ai, int team)
    {
        GameObject go = new GameObject(name);
        // Kept inactive while it is assembled, so Unity holds back the components' Awake and
        // OnEnable until every field below is set and SetActive(true) runs.
        go.SetActive(false);
        go.transform.position = position;
        // Hit sphere of radius 4 around the ship's origin.
        go.AddComponent<SphereCollider>().radius = 4f;
        VehShip ship = go.AddComponent<VehShip>();
        Player pilot = go.AddComponent<Player>();
        pilot._team = team;
        // Photon ownership decides whose client drives the ship; the AI marker is added only for
        // computer-driven ships.
        go.AddComponent<PhotonView>().ownerId = ownerId;
        if (ai)
            go.AddComponent<AritifitialInteligence>();
        ship._fireable = go.AddComponent<FireableObjects>();
        // Makes the ship targetable, with its own HUD info object.
        go.AddComponent<Targetable>()._hudInfo = new bl_HudInfo();

        // The model is authored lying on its back; Aero turns it upright (VehShip.ResetLanding).
        ship.Aero = Child(go, "Aero", Vector3.zero);
        ship.Aero.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
        ship.Aero.AddComponent<Animation>();
        // A point 50 ahead of the nose; KillRoot sits 6 up and 25 behind.
        ship.Frontal = Child(go, "Frontal", new Vector3(0f, 0f, 50f));
        ship.KillRoot = Child(go, "KillRoot", new Vector3(0f, 6f, -25f));
        ship._cameraViewObject = new Transform[4];
        for (int i = 0; i < 4; i++)
            ship._cameraViewObject[i] = Child(go, "CameraView" + i, new Vector3(0f, 4f, -16f + 4f * i)).transform;

        ship.Pilot = pilot;
        ship.theMothership = new List<Mothership>();
        // One empty slot each for the primary and the secondary weapon.
        ship.PrimaryWeapons = new GameObject[1];
        ship.SecondaryWeapons = new GameObject[1];
        // Only the ship whose owner is the local player gets the camera controller.
        if (ownerId == PhotonNetwork.player.ID)
            ship.cameraControl = CameraControl;
        go.SetActive(true);
        return ship;
    }

    void BuildPrefabs()
    {
        ShipPrefab = Prefab("ship_f16");
        Ship model = ShipPrefab.AddComponent<Ship>();
        model._shipDisplayName = "F-16";
        Item(ShipPrefab, "F-16", ItemClass.SHIP, "item_s_f16");

        BulletPrefab = Prefab("bullet_20mm");
        WeapBullet bullet = BulletPrefab.AddComponent<WeapBullet>();
        // At 400 per second for 2 s, a round reaches 800, well past the enemy 300 ahead.
        bullet._bulletSpeed = 400f;
        bullet._timeToLive = 2f;
        bullet._forvardShoot = true;

        GunPrefab = Prefab("gun_m61");
        Child(GunPrefab, "FireLeft", new Vector3(-1.5f, 0f, 4.5f));
        Child(GunPrefab, "FireRight", new Vector3(1.5f, 0f, 4.5f));
        VehWeapon gun = GunPrefab.AddComponent<VehWeapon>();
        gun.Classification = WeaponClassification.PRIMARY;
        gun.WeaponBullet = BulletPrefab;
        // GetChild(0) and GetChild(1) are FireLeft and FireRight because the two Child calls above
        // added them in that order.
        gun.FirePoints = new Transform[] { GunPrefab.transform.GetChild(0), GunPrefab.transform.GetChild(1) };
        gun._bulletDamage = new float[] { 8f, 12f };
        gun._reloadTimeMax = 0.1f;
        gun._ammoUse = true;
        gun._ammoMax = 300;
        gun._overheatUse = true;
        Item(GunPrefab, "M61 Vulcan", ItemClass.PRIMARYWEAPON, "item_g_m61");

        MissileBulletPrefab = Prefab("missile_aim9");
        WeapBullet missile = MissileBulletPrefab.AddComponent<WeapBullet>();
        missile._bulletSpeed = 120f;
        missile._timeToLive = 6f;
        // At 120 per second for 6 s, the missile has a reach of 720.
        missile._bulletGuidance = true;
        missile._bulletGuidanceSpeed = 4f;
        missile._bulletDistanceDetonate = true;
        missile._bulletDistanceDetonateRadius = 8f;
        missile.RandomRotateOnStart = false;

        MissilePrefab = Prefab("launcher_aim9");
        Child(MissilePrefab, "FirePoint", new Vector3(0f, -2f, 4.5f));
        VehWeapon launcher = MissilePrefab.AddComponent<VehWeapon>();
        launcher.Classification = WeaponClassification.SECONDARY;
        launcher.TargetingDelay = 1.5f;
        launcher.WeaponBullet = MissileBulletPrefab;
        // The launcher's only child, FirePoint, sits 2 below and 4.5 ahead of the launcher's
        // origin.
        launcher.FirePoints = new Transform[] { MissilePrefab.transform.GetChild(0) };
        launcher._bulletDamage = new float[] { 60f, 80f };
        launcher._reloadTimeMax = 2f;
        launcher._ammoUse = true;
        // Four missiles; Program counts launches as _ammoMax minus the ammo left.
        launcher._ammoMax = 4;
        launcher._onlyFoTarget = true;
        Item(MissilePrefab, "AIM-9", ItemClass.SECONDARYWEAPON, "item_m_aim9");

        AbilityPrefab = Prefab("ability_repair");
        // The ability keeps BB_Ability_Base's defaults: a 10 s cooldown, 1 use and a 5 s lifetime.
        AbilityPrefab.AddComponent<BB_Ability_Base>();
        Item(AbilityPrefab, "Repair", ItemClass.ABILITY, "item_a_repair");
    }

    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        // Each template is passed to EngineHost.MarkPrefab as soon as it exists, before any
        // component is added.
        EngineHost.MarkPrefab(go);
        return go;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the new object's transform relative to the parent, so the
        // localPosition set next is an offset from the parent.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    static void Item(GameObject go, string displayName, ItemClass itemClass, string dbIdx)
    {
        // _displayName doubles as the localization key for BB_Item.GetDisplayName, and _dbIdx is
        // the code that BB_LodoutData.GetItemById matches.
        BB_Item item = go.AddComponent<BB_Item>();
        item._displayName = displayName;
        item._itemClass = itemClass;
        item._dbIdx = dbIdx;
    }
}
