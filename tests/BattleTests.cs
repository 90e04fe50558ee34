/*
 * Drives the battle scene from BattleScene.Build through simulated time with Run, and asserts on
 * flight, guns, bullets, damage, kills, missile locking, death, respawn and the kill camera. The
 * player's control fields are set directly, as input would set them. Each test builds a fresh
 * scene. It then moves ships or edits prefabs before the run that spawns from them, so clones pick
 * up the change. Bullets finds live projectiles by their clone name, and Score reads the local
 * player's network custom properties. Loops that wait for an event are capped, so a behaviour that
 * never happens ends in a failed assertion rather than a hang.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Battle jobs B1-B7 on the example's battle scene, the player's controls set as a user would.
public class BattleTests : SceneTest
{
    /// <summary>
    /// Only the tests that check HUD state assign this, through BattleHud, before reading it in the
    /// same test.
    /// </summary>
    HudSystemController hud;

    static WeapBullet[] Bullets(string prefab)
    {
        // Unity names an instantiated copy after its source with "(Clone)" appended, so this keeps
        // only live copies of the given prefab and leaves out the prefab itself and other
        // projectile kinds.
        return Object.FindObjectsOfType<WeapBullet>().Where(b => b.name == prefab + "(Clone)").ToArray();
    }

    static int Score(CustomProperties key)
    {
        // Keys are the enum member's name; the unboxing cast throws if the property is missing or
        // not an int, which fails the test.
        return (int)PhotonNetwork.player.customProperties[key.ToString()];
    }

    [Fact]
    public void B1_ShipFliesAlongItsHeadingTurnsBanksAndWarnsBelow60()
    {
        BattleScene s = BattleScene.Build();
        hud = BattleHud();
        // Moving the first respawn point 100 units up starts the ship above the 60-unit warning
        // height, so the warning stays off until the dive at the end.
        s.Mode._respawnPoints[0].position = new Vector3(0f, 100f, 0f);
        VehShip p = s.Player;
        p._voiceComputer = p.gameObject.AddComponent<AircraftVoiceComputer>();
        // _controlMoveForsage stays 1 for the whole test; the first 1 s run lets the ship settle
        // before anything is measured.
        p._controlMoveForsage = 1;
        s.Run(1f);

        // One 0.02 s step must move the ship straight along +Z by speed × time; at a speed of 70
        // that is 1.4 units, checked to two decimals.
        Vector3 before = p.transform.position;
        s.Run(0.02f);
        Vector3 step = p.transform.position - before;
        Assert.Equal(0f, Vector3.Angle(Vector3.forward, step), 2);
        Assert.Equal(p.GetRealSpeed() * 0.02f, step.magnitude, 2);
        Assert.True(p.GetRealSpeed() > 60f);

        // Full yaw input for 1 s must turn the heading to between 5° and 90°, roll _orient.z past
        // −20° and carry the ship to positive X, still with no altitude warning.
        p._controlOrientX = 1f;
        s.Run(1f);
        Assert.InRange(p.transform.eulerAngles.y, 5f, 90f);
        Assert.True(p._orient.z < -20f);
        Assert.True(p.transform.position.x > 0f);
        Assert.False(hud._hudAcircrafthud.AltitudeWarning);

        p._controlOrientX = 0f;
        p._controlOrientY = 1f;
        // Holds _controlOrientY at 1 until the reported height is 60 or less, capped at 300 steps
        // of 0.02 s (6 s); the extra step after the loop gives the HUD a frame to react before the
        // warning is read.
        for (int i = 0; i < 300 && p.GetVehcileHeight() > 60f; i++)
            s.Run(0.02f);
        s.Run(0.02f);
        Assert.True(hud._hudAcircrafthud.AltitudeWarning);
    }

    [Theory]
    [InlineData(-10f, -1)]
    [InlineData(200f, 0)]
    public void B1_AimAssistTurnsOnlyTowardATargetInSight(float enemyX, int turn)
    {
        BattleScene s = BattleScene.Build();
        // Rows: an enemy slightly to the left, 300 ahead, draws a negative yaw from the aim
        // assist; one 200 to the side draws none. Rounding to three decimals keeps tiny float
        // drift from producing a sign.
        s.Enemy.transform.position = new Vector3(enemyX, 0f, 300f);
        s.Run(2f);
        Assert.Equal(turn, System.Math.Sign(System.Math.Round(s.Player._orient.y, 3)));
    }

    [Fact]
    public void B2_GunLaunchesBulletsFromBothFirePointsSpendsAmmoAndHeatsThenCools()
    {
        BattleScene s = BattleScene.Build();
        // The enemy is put 300 behind, so no shot hits it and every bullet fired is still in
        // flight when counted.
        s.Enemy.transform.position = new Vector3(0f, 0f, -300f);
        VehShip p = s.Player;
        s.Run(0.1f);
        VehWeapon gun = p.GetPrimaryWeapons()[0];
        p._controlFirePrimary = true;
        s.Run(0.5f);
        p._controlFirePrimary = false;
        s.Run(0.02f);

        // Half a second of fire gives 4 shots. The checks scale with the counted number: ammo 300
        // − 4 = 296 and heat 0.03 × 4 = 0.12.
        WeapBullet[] shots = Bullets("bullet_20mm");
        Assert.Equal(4, shots.Length);
        Assert.Equal(300 - shots.Length, gun.Weapon_GetAmmoCnt());
        // Shots on both sides of X = 0 show that both fire points were used.
        Assert.Contains(shots, b => b.transform.position.x < -1f);
        Assert.Contains(shots, b => b.transform.position.x > 1f);
        Assert.Equal(0.03f * shots.Length, gun.GetWeaponOverheat(), 4);

        // 1.02 s later the heat is 0.1 lower: 0.12 − 0.1 = 0.02.
        s.Run(1.02f);
        Assert.Equal(0.03f * shots.Length - 0.1f, gun.GetWeaponOverheat(), 4);
    }

    [Fact]
    public void B2_OverheatBlocksOnlyThePlayersGunUntilFullyCooled()
    {
        BattleScene s = BattleScene.Build();
        s.Enemy.transform.position = new Vector3(200f, 0f, -300f);
        s.Run(0.1f);
        VehWeapon gun = s.Player.GetPrimaryWeapons()[0];
        VehWeapon aiGun = s.Enemy.GetPrimaryWeapons()[0];
        s.Player._controlFirePrimary = true;
        s.Enemy._controlFirePrimary = true;
        // Fires in 0.02 s steps until the player's gun reports overheated, capped at 1000 steps
        // (20 s); the heat then reads exactly 1.
        for (int i = 0; i < 1000 && !gun.GetWeaponOverheatState(); i++)
            s.Run(0.02f);
        int ammo = gun.Weapon_GetAmmoCnt();
        Assert.Equal(1f, gun.GetWeaponOverheat());
        // With _overheatCulling at 0.25 the heat goes 1 → 0.75 → 0.5 → 0.25 → 0. Each value is
        // exact in float, so four steps reach 0 with no rounding left over.
        gun._overheatCulling = 0.25f;

        // Fire stays held for 1 s, yet the player's ammo does not move. Meanwhile the AI gun,
        // firing all along, stays at zero heat and ends with fewer rounds than the blocked gun.
        s.Run(1f);
        Assert.Equal(ammo, gun.Weapon_GetAmmoCnt());
        Assert.Equal(0f, aiGun.GetWeaponOverheat());
        Assert.True(aiGun.Weapon_GetAmmoCnt() < ammo);

        // It may fire again only once fully cooled, in steps that end exactly at 0.
        s.Player._controlFirePrimary = false;
        // With fire released, the gun is still blocked 1.5 s later and free by 2.5 s; holding fire
        // for 0.3 s after that spends ammo again.
        s.Run(1.5f);
        Assert.True(gun.GetWeaponOverheatState());
        s.Run(1f);
        Assert.False(gun.GetWeaponOverheatState());
        s.Player._controlFirePrimary = true;
        s.Run(0.3f);
        Assert.True(gun.Weapon_GetAmmoCnt() < ammo);
    }

    [Fact]
    public void B3_BulletHitRollsDamageOnTheTargetShowsImpactAndIsRemoved()
    {
        BattleScene s = BattleScene.Build();
        hud = BattleHud();
        GameObject impact = new GameObject("impact");
        // Marked as a prefab so the bullet spawns a copy of it, found afterwards as
        // "impact(Clone)".
        EngineHost.MarkPrefab(impact);
        s.BulletPrefab.GetComponent<WeapBullet>()._BulletEndEffect = impact;
        s.Run(0.1f);
        // One round of ammo means exactly one bullet, however long the trigger is held.
        s.Player.GetPrimaryWeapons()[0]._ammo = 1;
        s.Player._controlFirePrimary = true;
        s.Run(0.1f);
        Assert.Single(Bullets("bullet_20mm"));

        s.Run(1f);
        FireableObjects enemy = s.Enemy._fireable;
        // One hit from 100 leaves between 88 and 92, always a whole number, so the damage dealt is
        // an integer from 8 to 12.
        Assert.InRange(enemy._health, 88f, 92f);
        Assert.Equal(enemy._health, (float)System.Math.Round(enemy._health));
        Assert.Empty(Bullets("bullet_20mm"));
        GameObject fx = GameObject.Find("impact(Clone)");
        Assert.NotNull(fx);
        // The impact copy lies within 25 units of the enemy, and the HUD counts exactly one hit.
        Assert.True(Vector3.Distance(fx.transform.position, s.Enemy.transform.position) < 25f);
        Assert.Equal(1, hud._hudAcircrafthud.HitCount);

        // The AI ship turns on the player: its bullets hit too.
        s.Enemy._orient.y = 180f;
        s.Enemy._controlFirePrimary = true;
        s.Run(0.2f);
        s.Enemy._controlFirePrimary = false;
        // 0.2 s of fire, then 1 s for the bullets to arrive; any health lost by the player shows
        // that the AI's hits land.
        s.Run(1f);
        Assert.True(s.Player._fireable._health < 100f);
    }

    [Fact]
    public void B3_ExpiredBulletShowsItsEndAndSpewsSubProjectilesSharingItsDamage()
    {
        BattleScene s = BattleScene.Build();
        // With the enemy behind, the bullet hits nothing and lives to the end of its time.
        s.Enemy.transform.position = new Vector3(0f, 0f, -300f);
        GameObject end = new GameObject("end");
        EngineHost.MarkPrefab(end);
        GameObject shard = new GameObject("shard");
        EngineHost.MarkPrefab(shard);
        // The shard prefab needs a WeapBullet, so that its spewed copies are found by
        // Bullets("shard").
        shard.AddComponent<WeapBullet>();
        WeapBullet bullet = s.BulletPrefab.GetComponent<WeapBullet>();
        bullet._BulletEndEffect = end;
        bullet._bulletDetonateOnExpired = true;
        bullet.SpewerBullet = shard;
        bullet.SpewerCount = 4;
        s.Run(0.1f);
        s.Player.GetPrimaryWeapons()[0]._ammo = 1;
        s.Player._controlFirePrimary = true;
        // At 2.0 s in total the bullet is still alive with no end effect, and by 2.2 s it has
        // expired, so its lifetime ends in that window.
        s.Run(1.9f);
        Assert.Single(Bullets("bullet_20mm"));
        Assert.Null(GameObject.Find("end(Clone)"));

        s.Run(0.2f);
        Assert.Empty(Bullets("bullet_20mm"));
        Assert.NotNull(GameObject.Find("end(Clone)"));
        WeapBullet[] shards = Bullets("shard");
        Assert.Equal(4, shards.Length);
        // Each of the 4 shards carries the damage pair [2, 3] and the player as its Vehicle, so
        // their hits are credited to the player.
        Assert.All(shards, b => Assert.Equal(new[] { 2f, 3f }, b._bulletDamage));
        Assert.All(shards, b => Assert.Same(s.Player, b.Vehicle));
    }

    [Theory]
    [InlineData(true, 1, 25f, 1, 70f)]
    [InlineData(true, 1, 120f, 0, 100f)]
    [InlineData(false, 1, 25f, 1, 100f)]
    [InlineData(false, 0, 25f, 0, 100f)]
    public void B3_SplashFallsOffWithDistanceAndSparesTeammates(bool ai, int team, float distance, int hits, float health)
    {
        // Rows: an AI enemy 25 from the blast loses 30 and counts a hit; at 120, beyond
        // RadiusDamageDistance 100, nothing happens; a non-AI ship on team 1 counts a hit but
        // keeps 100 health; a non-AI ship on team 0, the player's team, is neither hit nor
        // damaged.
        BattleScene s = BattleScene.Build();
        hud = BattleHud();
        VehShip target = s.AddShip("Target", new Vector3(0f, 200f, 500f), ai, team);
        s.Run(0.1f);
        VehWeapon gun = s.Player.GetPrimaryWeapons()[0];
        // The bullet is instantiated at an exact offset along X from the target instead of being
        // fired, so the distance is known.
        GameObject go = Object.Instantiate(s.BulletPrefab, target.transform.position + new Vector3(distance, 0f, 0f), Quaternion.identity) as GameObject;
        WeapBullet bullet = go.GetComponent<WeapBullet>();
        bullet.RadiusDamageDistance = 100f;
        // Zero speed and a 0.01 s life make it go off where it was placed within the 0.04 s run.
        bullet._timeToLive = 0.01f;
        bullet._bulletSpeed = 0f;
        // Both damage arguments are 40, the roll that the 30-point loss at 25 units is measured
        // against.
        bullet.SetProjectileInfo(s.Player, gun, null, 40f, 40f, "M61 Vulcan", false);
        s.Run(0.04f);
        Assert.Equal(hits, hud._hudAcircrafthud.HitCount);
        Assert.Equal(health, target._fireable._health);
    }

    [Fact]
    public void B4_KillingAnAiShipDestroysItAndRewardsTheShooter()
    {
        // The log is created before the scene, and the local name set next is what appears in its
        // line.
        KillLogUI log = Ui<KillLogUI>("KillLog");
        PhotonNetwork.player.name = "Ace";
        BattleScene s = BattleScene.Build();
        hud = BattleHud();
        s.Run(0.1f);
        // Health 5 lets the first hits finish the enemy.
        s.Enemy._fireable._health = 5f;
        s.Player._controlFirePrimary = true;
        // A destroyed ship compares equal to null under Unity's overloaded equality, which ends
        // the loop; it is capped at 200 steps (4 s).
        for (int i = 0; i < 200 && s.Enemy != null; i++)
            s.Run(0.02f);

        Assert.True(s.Enemy == null);
        Assert.Equal(1f, s.Stats.GetLabel("Kills")._value);
        // One kill gives a single Kill reward, 50 soft currency, one frag and 50 points.
        RewardItem kill = s.Rewards.GetRewards().Single();
        Assert.Equal("Kill", kill.GetName());
        Assert.Equal(1, kill.GetRewardCount());
        Assert.Equal(50, (int)s.Currency.GetCurency(CurrencyType.SOFT).Value);
        Assert.Equal(1, Score(CustomProperties.FRAG_SCORE));
        Assert.Equal(50, Score(CustomProperties.POINTS_SCORE));
        Assert.Equal(1, s.Mode.GetComponent<GameModeBase>()._killedObjects);
        // The line is the killer's name with the weapon in brackets; for this AI victim no name
        // follows.
        Assert.Equal("Ace [M61 Vulcan]", log.Lines.Single());
        Assert.Equal("50", hud._hudAcircrafthud._killEffect.LastText);

        // Calling OfflineKill directly adds a second frag and another 50 points, for 2 and 100.
        s.Player.OfflineKill(new KillReward { _rewardName = "Kill", _rewardCosts = { CurrencyType.SOFT } }, "M61 Vulcan");
        Assert.Equal(2, Score(CustomProperties.FRAG_SCORE));
        Assert.Equal(100, Score(CustomProperties.POINTS_SCORE));
    }

    [Fact]
    public void B5_EnemyInConeLocksAfterTheDelayAndTheMissileHomesOnIt()
    {
        // The audio system is created first; the lock sound's source is then found as the only
        // looping AudioSource.
        Ui<BB_AudioSys>("Audio");
        BattleScene s = BattleScene.Build();
        hud = BattleHud();
        VehShip p = s.Player;
        p._lockSound = new AudioClip();
        // Fifteen units off the axis at 300 ahead keeps the enemy inside the forward cone.
        s.Enemy.transform.position = new Vector3(15f, 0f, 300f);
        s.Run(1f);
        // After 1 s the enemy is listed and set as secondary target but not yet locked: no
        // highlight, and the lock sound at volume 0.
        VehicelTargetibles target = p.VehicleTargets.Single();
        Assert.Same(s.Enemy.gameObject, target.Target.gameObject);
        Assert.Same(s.Enemy.gameObject, p._vehicleTargetSec[0]);
        Assert.False(target.Locked);
        Assert.False(hud._missileHighlighter.State);
        AudioSource lockSource = Object.FindObjectsOfType<AudioSource>().Single(a => a.loop);
        Assert.Equal(0f, lockSource.volume);

        // 0.6 s more completes the lock: highlight on and volume 0.07.
        s.Run(0.6f);
        Assert.True(target.Locked);
        Assert.True(hud._missileHighlighter.State);
        Assert.Equal(0.07f, lockSource.volume);

        // A 0.1 s press launches one missile bound to the same target entry and leaves 3 secondary
        // rounds.
        p._controlFireSecodary = true;
        s.Run(0.1f);
        p._controlFireSecodary = false;
        WeapBullet missile = Bullets("missile_aim9").Single();
        Assert.Same(target, missile.Targetibles);
        Assert.Equal(3, p.Vehicle_GetSecondaryAmmo());
        // Waits up to 300 steps (6 s) for the first drop in health; the missile takes it to
        // between 20 and 40 and is then gone.
        for (int i = 0; i < 300 && s.Enemy._fireable._health == 100f; i++)
            s.Run(0.02f);
        Assert.InRange(s.Enemy._fireable._health, 20f, 40f);
        Assert.Empty(Bullets("missile_aim9"));
    }

    [Theory]
    [InlineData(150f, true, 1, false)]
    [InlineData(0f, false, 1, true)]
    [InlineData(0f, false, 0, false)]
    [InlineData(0f, true, 0, false)]
    public void B5_LockListTakesOnlyEnemiesInTheForwardCone(float x, bool ai, int team, bool listed)
    {
        BattleScene s = BattleScene.Build();
        s.Enemy.transform.position = new Vector3(0f, 0f, -300f);
        // Rows: an AI enemy at X 150 is not listed; a non-AI ship on team 1 straight ahead is;
        // ships on team 0 are not, whether AI or not.
        VehShip other = s.AddShip("Other", new Vector3(x, 0f, 300f), ai, team);
        s.Run(0.5f);
        Assert.Equal(listed, s.Player.VehicleTargets.Any(t => t.Target.gameObject == other.gameObject));
    }

    [Theory]
    [InlineData(VehWeapon.TargetibleModeType.SIMPLE, VehWeapon.TargetibleSimultaneouslyMode.ALL, 1, 1)]
    [InlineData(VehWeapon.TargetibleModeType.MULTIPLY, VehWeapon.TargetibleSimultaneouslyMode.ORDERED, 2, 1)]
    [InlineData(VehWeapon.TargetibleModeType.MULTIPLY, VehWeapon.TargetibleSimultaneouslyMode.ALL, 2, 2)]
    public void B5_TargetingModeCapsTheLockListAndOrdersTheLocks(VehWeapon.TargetibleModeType mode, VehWeapon.TargetibleSimultaneouslyMode order, int listed, int locked)
    {
        // Three enemies stand ahead, and the launcher prefab is edited before it spawns. With
        // TargetCountMax 3 and _lauchCnt 2, SIMPLE lists 1, and MULTIPLY lists 2, which lock one
        // at a time under ORDERED (1 at 1.6 s) or together under ALL.
        BattleScene s = BattleScene.Build();
        VehWeapon launcher = s.MissilePrefab.GetComponent<VehWeapon>();
        launcher.TargetibleMode = mode;
        launcher.TargetibleSimultaneously = order;
        launcher.TargetCountMax = 3;
        launcher._lauchCnt = 2;
        s.AddShip("Enemy2", new Vector3(5f, 0f, 300f), true, 1);
        s.AddShip("Enemy3", new Vector3(-5f, 0f, 300f), true, 1);
        s.Run(1.6f);
        Assert.Equal(listed, s.Player.VehicleTargets.Count);
        Assert.Equal(locked, s.Player.VehicleTargets.Count(t => t.Locked));
        // 1.5 s later every listed target is locked.
        s.Run(1.5f);
        Assert.True(s.Player.VehicleTargets.All(t => t.Locked));

        s.Player._controlFireSecodary = true;
        s.Run(0.1f);
        // The missiles fired in 0.1 s go exactly to the listed targets: their distinct targets,
        // sorted by name, equal the list.
        Assert.Equal(s.Player.VehicleTargets.Select(t => t.Target).OrderBy(t => t.name), Bullets("missile_aim9").Select(m => m.Targetibles.Target).Distinct().OrderBy(t => t.name));
    }

    /// <summary>
    /// Both IDs are 0 and no message info is passed; 500 is well over the 100 starting health.
    /// </summary>
    static void KillPlayerByAi(BattleScene s)
    {
        // An AI's bullet hands its damage roll straight to the target (WeapBullet, AI shooter).
        s.Player.DamageMe(new object[] { 500f, 0, 0, "M61 Vulcan" }, string.Empty, null);
    }

    [Fact]
    public void B6_DeadPlayerIsHiddenCountedAndRespawnsWithFullHealthAndAmmo()
    {
        BattleScene s = BattleScene.Build();
        VehShip p = s.Player;
        // A MeshRenderer under Aero shows whether death hides the ship's visuals and respawn shows
        // them again.
        MeshRenderer mesh = Ui<MeshRenderer>("Mesh");
        mesh.transform.SetParent(p.Aero.transform, false);
        s.Run(0.1f);
        // The respawn point is moved after spawn, so coming back at y 500 proves the ship is
        // placed there again.
        s.Mode._respawnPoints[0].position = new Vector3(0f, 500f, -200f);
        p._controlFirePrimary = true;
        // Firing first spends ammo, so the refill on respawn can be seen.
        s.Run(0.3f);
        p._controlFirePrimary = false;
        VehWeapon gun = p.GetPrimaryWeapons()[0];
        Assert.True(gun.Weapon_GetAmmoCnt() < 300);

        KillPlayerByAi(s);
        // One frame after the kill: dead, with mesh and collider off, one death counted and the
        // death timer down by exactly that 0.02 s.
        s.Run(0.02f);
        Assert.True(p.Vehicle_GetDeathStatus());
        Assert.False(mesh.enabled);
        Assert.False(p.collider.enabled);
        Assert.Equal(1f, s.Stats.GetLabel("Deaths")._value);
        Assert.Equal(1, Score(CustomProperties.DEATH_SCORE));
        Assert.Equal(p.Vehicle_RespawnTimer - 0.02f, p.Vehicle_GetDeathTimer(), 3);

        // Still dead 4.92 s after the kill and alive at 5.12 s, so the respawn falls in between.
        s.Run(4.9f);
        Assert.True(p.Vehicle_GetDeathStatus());
        s.Run(0.2f);
        Assert.False(p.Vehicle_GetDeathStatus());
        // The ship comes back at the moved point, with full health and all 300 rounds, and its
        // mesh and collider are enabled again.
        Assert.Equal(500f, p.transform.position.y, 0);
        Assert.Equal(100f, p._fireable._health);
        Assert.Equal(300, gun.Weapon_GetAmmoCnt());
        Assert.True(mesh.enabled);
        Assert.True(p.collider.enabled);
    }

    [Theory]
    [InlineData(RoundType.BB_TEAMDEATHMATCH, true)]
    [InlineData(RoundType.BB_MISSION, false)]
    [InlineData(RoundType.BB_SURVIVAL, false)]
    public void B6_RoundTypeDecidesRespawnOrLeavingTheBattle(RoundType round, bool respawns)
    {
        BattleScene s = BattleScene.Build();
        LeaveBattleBehaviour leave = Ui<LeaveBattleBehaviour>("Leave");
        s.Run(0.1f);
        // The round type is changed after the scene has started and still decides: team deathmatch
        // respawns within the 5.2 s, while mission and survival set _leftBattle instead.
        s.Mode._roundType = round;
        KillPlayerByAi(s);
        s.Run(5.2f);
        Assert.Equal(respawns, !s.Player.Vehicle_GetDeathStatus());
        Assert.Equal(!respawns, leave._leftBattle);
    }

    [Fact]
    public void B7_KillCameraFollowsTheKillerAndShowsHimUntilRespawn()
    {
        KillLogUI log = Ui<KillLogUI>("KillLog");
        PhotonNetwork.player.name = "Ace";
        BattleScene s = BattleScene.Build();
        hud = BattleHud();
        BB_PlayerInfo info = Ui<BB_PlayerInfo>("PlayerInfo");
        // Three rank icons in order; rank 3 picks index 2, so rank N maps to icon N − 1.
        info._rankIcons.AddRange(new[] { new Sprite("r1"), new Sprite("r2"), new Sprite("r3") });
        Sprite icon = new Sprite("f16");
        // Set on the ship prefab before AddShip, so the added killer ship carries it.
        s.ShipPrefab.GetComponent<Ship>()._shipIcon = icon;
        VehShip bob = s.AddShip("Bob", new Vector3(0f, 0f, 200f), false, 1);
        PhotonView bobView = bob.GetComponent<PhotonView>();
        // A non-AI ship on team 1 whose owner is given rank 3 through custom properties.
        bobView.owner.SetCustomProperties(new Hashtable { { CustomProperties.PLAYER_RANK.ToString(), 3 } });
        s.Run(0.1f);

        // Bob's client reports the hit that kills the player.
        object[] hit = { 500f, s.Player.photonView.viewID, bobView.viewID, "M61 Vulcan" };
        // The call goes to the killer's own ship with its owner as sender; the array carries the
        // player's view ID, then the killer's.
        bob.DamageMe(hit, string.Empty, new PhotonMessageInfo { sender = bobView.owner, photonView = bobView });
        s.Run(0.1f);

        // 0.1 s later the player records the killer. The camera follows the killer's KillRoot and
        // frames its ship, and the kill camera shows name, rank 3, rank icon and ship icon.
        Assert.Same(bob, s.Player.Killer);
        Assert.Same(bob.KillRoot.transform, s.CameraControl.TranslateTargetObject);
        Assert.Same(bob.transform, s.CameraControl.FrontalVeiwObject);
        UiKillCamera cam = hud._killCamera;
        Assert.True(cam.gameObject.activeSelf);
        Assert.Equal("Bob", cam.KillerName.text);
        Assert.Equal("3", cam.KillerRankText.text);
        Assert.Same(info._rankIcons[2], cam.KillerRank.sprite);
        Assert.Same(icon, cam.KillerShip.sprite);
        // Against a player victim, the log line ends with the victim's name.
        Assert.Equal("Bob [M61 Vulcan] Ace", log.Lines.Single());

        // After 5 s the respawn clears the killer, hides the kill camera and points the camera
        // back at the player's first view object.
        s.Run(5f);
        Assert.Null(s.Player.Killer);
        Assert.False(cam.gameObject.activeSelf);
        Assert.Same(s.Player._cameraViewObject[0], s.CameraControl.TranslateTargetObject);
    }
}
