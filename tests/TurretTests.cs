/*
 * Tests that a turret built in code turns to the first target in its list, fires only when nearly
 * facing it, hits only that target, and on Death leaves a clone of its death effect. The helpers
 * keep each object inactive while components and fields are set, then activate it, so Unity's
 * Awake runs only after the fields are assigned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TurretTests : SceneTest
{
    // A damageable target 200 away from the origin at the given bearing.
    static Targetable Target(string name, float bearing)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        // Rotating (0, 0, 200) about Y by the bearing places the target; for example, 60 degrees
        // gives about (173, 0, 100).
        go.transform.position = Quaternion.Euler(0f, bearing, 0f) * new Vector3(0f, 0f, 200f);
        go.AddComponent<SphereCollider>().radius = 5f;
        go.AddComponent<FireableObjects>();
        Targetable target = go.AddComponent<Targetable>();
        target._hudInfo = new bl_HudInfo();
        go.SetActive(true);
        return target;
    }

    // A turret at the origin facing +Z with the battle's gun on a pitching barrel.
    static TurretAritifitialInteligence Turret(BattleScene s, params Targetable[] targets)
    {
        GameObject go = new GameObject("Turret");
        go.SetActive(false);
        TurretAritifitialInteligence turret = go.AddComponent<TurretAritifitialInteligence>();
        turret._weapon = s.GunPrefab.GetComponent<VehWeapon>();
        GameObject barrel = new GameObject("Barrel");
        barrel.transform.SetParent(go.transform, false);
        GameObject muzzle = new GameObject("Muzzle");
        muzzle.transform.SetParent(barrel.transform, false);
        // The muzzle sits 3 units ahead along the barrel, which is the transform the turret
        // pitches.
        muzzle.transform.localPosition = new Vector3(0f, 0f, 3f);
        turret._turretGun = barrel.transform;
        turret._firePoint = new List<Transform> { muzzle.transform };
        turret._deathEffect = new GameObject("turret_explosion");
        EngineHost.MarkPrefab(turret._deathEffect);
        go.SetActive(true);
        turret.SetCurrentTargets(targets.Select(t => new VehicelTargetibles(null, t, 0f)).ToList());
        return turret;
    }

    [Fact]
    public void B14_TurretTurnsToItsFirstTargetFiresWhenFacingItAndDiesIntoItsEffect()
    {
        BattleScene s = BattleScene.Build();
        Targetable first = Target("First", 60f);
        Targetable second = Target("Second", -90f);
        TurretAritifitialInteligence turret = Turret(s, first, second);

        s.Run(1f);
        // After one second the turret is still turning, so no ammo is spent yet. By then _weapon
        // must be parented to the turret, not the prefab's own weapon.
        Assert.Equal(300, turret._weapon._ammo);
        Assert.Same(turret.transform, turret._weapon.transform.parent);
        s.Run(2.5f);

        // The final argument is the precision, so the yaw must be 60 to one decimal place.
        Assert.Equal(60f, turret.transform.eulerAngles.y, 1);
        Assert.True(turret._weapon._ammo < 300);
        Assert.True(first.GetComponent<FireableObjects>()._health < 100f);
        Assert.Equal(100f, second.GetComponent<FireableObjects>()._health);

        turret.Death();
        // Unity destroys objects only at the end of a frame, so one frame must pass before Find
        // returns null.
        EngineHost.Frame();
        Assert.Null(GameObject.Find("Turret"));
        Assert.NotNull(GameObject.Find("turret_explosion(Clone)"));
    }

    [Theory]
    [InlineData(-5f, true)]
    [InlineData(-30f, false)]
    public void B14_TurretOpensFireOnlyWithinTenDegreesOnTheLeftToo(float bearing, bool fires)
    {
        BattleScene s = BattleScene.Build();
        TurretAritifitialInteligence turret = Turret(s, Target("Target", bearing));

        EngineHost.Frames(5);

        Assert.Equal(fires, turret._weapon._ammo < 300);
    }
}
