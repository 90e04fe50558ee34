/*
 * Ship-system behaviour tests on a BattleScene with a player, an enemy and their prefabs, advanced
 * in time by Run or single EngineHost frames. Input is simulated by setting the ship's control
 * fields directly, and outcomes are read from ship state, HUD fields, Photon room or player
 * properties, or by counting spawned instances. Instances are found by the name Unity's
 * Instantiate gives a copy: the source name plus "(Clone)". Helpers configure prefabs before the
 * first Run, so ships built from them carry the change.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipSystemsTests : SceneTest
{
    /// <summary>
    /// A plain GameObject marked as a prefab in the engine host, for tests to hang components on
    /// before the scene instantiates it.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        EngineHost.MarkPrefab(go);
        return go;
    }

    static Transform[] Clones(string name)
    {
        // Searches every Transform in the scene, so the marked prefab itself, which keeps its
        // plain name, is never counted.
        return Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.name == name + "(Clone)").ToArray();
    }

    // The roll clips the scene would give the Aero's Animation.
    static void AddRollClips(VehShip ship, float length)
    {
        // All three clips get the same length, so a roll of any kind lasts that long.
        foreach (string clip in new[] { "RollLeft", "RollRight", "BackSide" })
            ship.Aero.animation.AddClip(new AnimationClip { length = length }, clip);
    }

    [Fact]
    public void B9_AbilityIsUsedWhileItsCountLastsOnceEachCooldown()
    {
        BattleScene s = BattleScene.Build();
        BB_Ability_Base ability = s.AbilityPrefab.GetComponent<BB_Ability_Base>();
        // Two uses, a 3 s cooldown and a 30 s lifetime; the long lifetime keeps every spawned copy
        // alive for the whole test, so the clone count equals the number of uses.
        ability._abUseMax = 2;
        ability._abTimer = 3f;
        ability._abLifeTime = 30f;
        s.Run(1.2f);
        Assert.Equal(2, s.Player.GetAbilityCnt());

        s.Player._controlAbilityUse = true;
        EngineHost.Frame();
        Transform used = Assert.Single(Clones("ability_repair"));
        Assert.Same(s.Player.transform, used.parent);
        Assert.Same(s.Player, used.GetComponent<BB_Ability_Base>()._abVehicle);
        Assert.Equal(1, s.Player.GetAbilityCnt());

        // Trace: use is held; 2.5 s after the first use the 3 s cooldown is still running, so
        // there is one copy, and 1 s later (3.5 s) the second use spawns, leaving a count of 0.
        s.Player._controlAbilityUse = true;
        s.Run(2.5f);
        Assert.Single(Clones("ability_repair"));
        s.Run(1f);
        Assert.Equal(2, Clones("ability_repair").Length);
        Assert.Equal(0, s.Player.GetAbilityCnt());

        // With the count at 0, four more seconds of held use (past another cooldown) spawn
        // nothing.
        s.Player._controlAbilityUse = true;
        s.Run(4f);
        Assert.Equal(2, Clones("ability_repair").Length);
    }

    [Fact]
    public void B9_ConsumableIsUsedOncePerCooldownUntilPlayerInfoCountRunsOut()
    {
        BattleScene s = BattleScene.Build();
        GameObject flare = Prefab("cons_flare");
        // 1 s cooldown; the count of 2 lives in the profile's player info, not on the prefab.
        flare.AddComponent<BB_Consumable_Base>()._abTimer = 1f;
        s.Lodout.Consumables = new[] { flare };
        GameObject profile = new GameObject("Profile");
        profile.AddComponent<BlackBirdPlayerInventory>();
        BB_PlayerInfo info = profile.AddComponent<BB_PlayerInfo>();
        info._consumables = new[] { 2 };
        s.Run(1.2f);

        s.Player._controlConsumableUse = 1;
        s.Run(0.5f);
        Assert.Single(Clones("cons_flare"));
        Assert.Equal(1, info._consumables[0]);
        // The control value is left set for 3 s, time enough for several 1 s cooldowns, yet only
        // one more copy appears, since the player-info count reaches 0.
        s.Run(3f);
        Assert.Equal(2, Clones("cons_flare").Length);
        Assert.Equal(0, info._consumables[0]);
    }

    [Theory]
    [InlineData(300f, true)]
    [InlineData(1000f, false)]
    public void B9_ShipSpecialWeaponChargesOnlyWithTargetInSightAndRangeThenFires(float enemyZ, bool fires)
    {
        BattleScene s = BattleScene.Build();
        s.Enemy.transform.position = new Vector3(0f, 0f, enemyZ);
        Ship model = s.ShipPrefab.GetComponent<Ship>();
        model._shipAbility = Prefab("spec_cannon");
        model._shipAbility.AddComponent<BB_Ability_Base>();
        model._specialWeaponFireEffect = Prefab("spec_fx");
        s.Run(1f);
        Assert.NotNull(s.Player.GetProximalToSightTarget());
        s.Run(2f);

        Assert.Equal(fires ? 1 : 0, Clones("spec_cannon").Length);
        Assert.Equal(fires ? 1 : 0, Clones("spec_fx").Length);
        // Firing uses the one ship-ability charge, so the count is 0 after a shot and stays 1 when
        // the target is out of range.
        Assert.Equal(fires ? 0 : 1, s.Player.GetShipAbilityCnt());
    }

    [Fact]
    public void B10_BulletsDoNotDetonateOnTheShipWhileItRolls()
    {
        BattleScene s = BattleScene.Build();
        // Enemy rolls last 2 s.
        AddRollClips(s.Enemy, 2f);
        s.Run(2f);
        s.Player._controlFirePrimary = true;
        s.Run(0.3f);
        // The roll request is consumed within one frame, dropping back to 0.
        s.Enemy._controlRollStates = 1;
        EngineHost.Frame();
        Assert.Equal(0, s.Enemy._controlRollStates);
        Assert.True(s.Enemy._fireable.GetCanHit());

        // 1.9 s into a 2 s roll the enemy has taken no damage although the player is firing.
        s.Run(1.9f);
        Assert.Equal(100f, s.Enemy._fireable._health);
        // Past the end of the roll (2.4 s) the bullets hit and health falls below 100.
        s.Run(0.5f);
        Assert.False(s.Enemy._fireable.GetCanHit());
        Assert.True(s.Enemy._fireable._health < 100f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void B10_BackSideRollTurnsTheHeadingAroundOnlyOnAFastbackShip(bool fastback)
    {
        BattleScene s = BattleScene.Build();
        s.ShipPrefab.GetComponent<Ship>()._fastback = fastback;
        s.Run(2f);
        s.Player._controlRollStates = 2;
        s.Run(0.2f);
        // Compared to two decimal places: a fastback ship faces back along -z after 0.2 s, any
        // other keeps +z.
        Assert.Equal(fastback ? -1f : 1f, s.Player.transform.forward.z, 2);
    }

    static Hud MapScene(BattleScene s)
    {
        GameObject map = new GameObject("MapTrigger");
        SphereCollider bounds = map.AddComponent<SphereCollider>();
        bounds.radius = 100f;
        bounds.isTrigger = true;
        s.Player.LeaveMapTimer = 5f;
        s.Player._controlMoveForsage = 1;
        Hud hud = Ui<Hud>("Hud");
        // Frames up to 200 times until the HUD reports the countdown; the loop may end with it
        // unset, which the caller asserts.
        for (int i = 0; i < 200 && !hud.Autodistruct; i++)
            EngineHost.Frame();
        return hud;
    }

    [Fact]
    public void B11_LeavingTheMapCountsDownOnTheHudThenDestroysTheShip()
    {
        BattleScene s = BattleScene.Build();
        Hud hud = MapScene(s);
        Assert.True(hud.Autodistruct);
        Assert.True(s.Player.transform.position.z > 100f);
        s.Run(2f);
        // Trace: 5 s timer minus 2 s run leaves 3 on the HUD.
        Assert.Equal(3, hud.AutodistructTime);
        Assert.False(s.Player.Vehicle_GetDeathStatus());
        // 5.1 s in total passes the 5 s timer; the ship dies and the HUD flag clears.
        s.Run(3.1f);
        Assert.True(s.Player.Vehicle_GetDeathStatus());
        Assert.False(hud.Autodistruct);
    }

    [Fact]
    public void B11_ComingBackIntoTheMapStopsTheCountdown()
    {
        BattleScene s = BattleScene.Build();
        Hud hud = MapScene(s);
        s.Run(0.5f);
        // A backside roll turns the ship back toward the sphere, so the countdown stops and the
        // ship is still alive after time past the 5 s timer.
        s.Player._controlRollStates = 2;
        s.Run(1f);
        Assert.False(hud.Autodistruct);
        s.Run(4f);
        Assert.False(s.Player.Vehicle_GetDeathStatus());
    }

    [Fact]
    public void B12_ObserverModeHidesTheShipAndWatchesAnotherPlayerUntilSwitchedBack()
    {
        // The room exists before the scene is built, so the observer flag can be written to the
        // Photon player properties.
        PhotonNetwork.CreateRoom("r");
        BattleScene s = BattleScene.Build();
        // With the enemy gone, Bob and Carl are the only other ships; the test expects Bob to be
        // the one watched.
        Object.Destroy(s.Enemy.gameObject);
        VehShip bob = s.AddShip("Bob", new Vector3(50f, 0f, 0f), false, 0);
        s.AddShip("Carl", new Vector3(-50f, 0f, 0f), false, 1);
        HudSystemController hud = BattleHud();
        Ui<ObserverBehaviour>("Observer");
        ObserverKillCameraBehaviour watch = Ui<ObserverKillCameraBehaviour>("ObserverCamera");
        s.Run(0.5f);

        // Setting the property switches collider, camera, watcher target, HUD input and the Photon
        // "observer" property in one assignment; setting it false reverts each of them.
        s.Player.IsObserver = true;
        Assert.True(s.Player.IsObserver);
        Assert.False(s.Player.collider.enabled);
        Assert.False(s.CameraControl.gameObject.activeSelf);
        Assert.Same(bob, watch._currentPlayerTarger);
        Assert.True(hud.IsObserver);
        Assert.False(hud._InputHandler.gameObject.activeSelf);
        Assert.True((bool)PhotonNetwork.player.customProperties["observer"]);

        s.Player.IsObserver = false;
        Assert.False(s.Player.IsObserver);
        Assert.True(s.Player.collider.enabled);
        Assert.True(s.CameraControl.gameObject.activeSelf);
        Assert.Null(watch._currentPlayerTarger);
        Assert.True(hud._InputHandler.gameObject.activeSelf);
        Assert.False((bool)PhotonNetwork.player.customProperties["observer"]);
    }

    [Fact]
    public void B12_ObserverModeIsRefusedWhenNoOtherPlayerCanBeWatched()
    {
        BattleScene s = BattleScene.Build();
        // No other ship remains and no room is created, so the request leaves observer mode off
        // and the collider on.
        Object.Destroy(s.Enemy.gameObject);
        Ui<ObserverBehaviour>("Observer");
        Ui<ObserverKillCameraBehaviour>("ObserverCamera");
        s.Run(0.5f);

        s.Player.IsObserver = true;
        Assert.False(s.Player.IsObserver);
        Assert.True(s.Player.collider.enabled);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void B12_ChangeTeamMarksThePlayerAsAllyOnlyOnTheLocalTeam(int team, bool ally)
    {
        BattleScene s = BattleScene.Build();
        VehShip bob = s.AddShip("Bob", new Vector3(50f, 0f, 0f), false, 1);
        s.Run(0.2f);

        bob.ChangeTeam(team);

        Targetable marker = bob.GetComponent<Targetable>();
        Assert.Equal(team, bob.Pilot.Plyer_GetTeam());
        Assert.Equal(team, (int)bob.photonView.owner.customProperties["team"]);
        Assert.Equal(ally, marker._isAllyForLocalPlayer);
        Assert.Equal(ally ? new Color(0, 255, 0) : Color.red, marker._hudInfo.m_Color);
        Assert.Equal(ally, marker._hudInfo.Arrow.ShowArrow);
    }

    [Fact]
    public void B12_BlockFireInTheRoomStopsTheGunUntilUnblocked()
    {
        BattleScene s = BattleScene.Build();
        // The room is created after the build here, and the block is stored as a room property.
        PhotonNetwork.CreateRoom("battle");
        s.Run(0.2f);
        VehWeapon gun = s.Player.GetComponentsInChildren<VehWeapon>()[0];

        s.Player.BlockFire();
        s.Player._controlFirePrimary = true;
        s.Run(0.5f);
        Assert.True((bool)PhotonNetwork.room.customProperties["block"]);
        // Ammo stays at its starting 300 while blocked, and the fire control is reset to false.
        Assert.Equal(300, gun._ammo);
        Assert.False(s.Player._controlFirePrimary);

        s.Player.UnBlockFire();
        s.Player._controlFirePrimary = true;
        s.Run(0.5f);
        Assert.True(gun._ammo < 300);
    }

    // Pilons of one missile hanging on each of the ship's two pilon points.
    static VehWeapon PilonScene(BattleScene s, int maximumOnPilons, int ammoMax)
    {
        // The pilon prefab holds one missile mesh, listed as the pilon's single projectile.
        GameObject pilon = Prefab("pilon_aim9");
        GameObject mesh = new GameObject("Missile");
        mesh.transform.SetParent(pilon.transform, false);
        pilon.AddComponent<WeaponPilon>().WeapoonPilonProjectile = new List<WeapoonPilonProjectile> { new WeapoonPilonProjectile { Mesh = mesh.transform } };
        VehWeapon launcher = s.MissilePrefab.GetComponent<VehWeapon>();
        launcher.Pilon = pilon;
        launcher.MaximumOnPilons = maximumOnPilons;
        launcher._ammoMax = ammoMax;
        Ship model = s.ShipPrefab.GetComponent<Ship>();
        // Two points are added to the ship prefab before Run, so the built player ship carries
        // both.
        foreach (string name in new[] { "PilonLeft", "PilonRight" })
        {
            GameObject point = new GameObject(name);
            point.transform.SetParent(s.ShipPrefab.transform, false);
            model.PilonsPoints.Add(new ShipPilos { Pilon = point });
        }
        s.Enemy.transform.position = new Vector3(0f, 0f, 200f);
        s.Run(2f);
        VehWeapon weapon = s.Player.GetCurrentSecondaryWeapon();
        s.Player._controlFireSecodary = true;
        // Secondary fire is held only until the first shot drops ammo below max (at most 50
        // frames), then released so exactly one missile leaves.
        for (int i = 0; i < 50 && weapon._ammo == ammoMax; i++)
            EngineHost.Frame();
        s.Player._controlFireSecodary = false;
        return weapon;
    }

    [Fact]
    public void B13_MissileWeaponMountsPilonsFiresFromALoadedOneAndReloadsIt()
    {
        BattleScene s = BattleScene.Build();
        // -1 puts no limit on mounted pilons here, so both points get one.
        VehWeapon weapon = PilonScene(s, -1, 10);

        Assert.Equal(new[] { "PilonLeft", "PilonRight" }, weapon.MainPilons.Select(p => p.transform.parent.name));
        Assert.Equal(weapon.MainPilons.Select(p => p.transform), weapon.FirePoints);
        Transform missile = Assert.Single(Clones("missile_aim9"));
        Assert.Equal(9, weapon._ammo);
        // After one shot one pilon is still loaded and the emptied one hides its mesh.
        Assert.Equal(1, weapon.ProjectilesOnPilons);
        WeaponPilon emptied = weapon.MainPilons.Single(p => p.ProjectilesOnThisPilon == 0);
        Assert.False(emptied.WeapoonPilonProjectile[0].Mesh.gameObject.activeSelf);

        // Within 5 s the emptied pilon reloads and shows its mesh again.
        s.Run(5f);
        Assert.Equal(2, weapon.ProjectilesOnPilons);
        Assert.True(emptied.WeapoonPilonProjectile[0].Mesh.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(1, 10, 1, 1)]
    [InlineData(-1, 2, 2, 1)]
    public void B13_PilonsAreMountedUpToTheMaximumAndReloadOnlyWhileAmmoExceedsThem(int maximumOnPilons, int ammoMax, int mounted, int loadedLater)
    {
        BattleScene s = BattleScene.Build();
        VehWeapon weapon = PilonScene(s, maximumOnPilons, ammoMax);
        Assert.Equal(mounted, weapon.MainPilons.Count);
        Assert.Equal(mounted - 1, weapon.ProjectilesOnPilons);
        s.Run(5f);
        Assert.Equal(loadedLater, weapon.ProjectilesOnPilons);
    }
}
