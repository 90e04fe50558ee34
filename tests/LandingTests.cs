/*
 * Drives the carrier landing flow through a built BattleScene. Scene places the enemy far off and
 * adds a "Landing" reward worth 30 soft currency. AddCarrier places a tagged Mothership whose
 * landing way is an approach point followed by a touch-down point. Each test sets the player's
 * landing or throttle control, runs simulated seconds and then checks several things: the landing
 * stage flags, the carrier's landing and landed-ship bookkeeping, the repair, reload and reward on
 * touch-down, the take-off, and cancellation by distance or death.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LandingTests : SceneTest
{
    // A carrier tagged "Mothership" whose landing way runs from the approach point (approachZ) to
    // the touch-down point 100 further on, as the scene would hold it.
    static Mothership AddCarrier(float approachZ)
    {
        GameObject go = new GameObject("Carrier");
        go.tag = "Mothership";
        // The carrier sits at approachZ + 100, so its children at local z −100 and 0 land at world
        // approachZ and approachZ + 100. The approach point is added to LandingWay first.
        go.transform.position = new Vector3(0f, 0f, approachZ + 100f);
        Mothership carrier = go.AddComponent<Mothership>();
        foreach (float z in new[] { -100f, 0f })
        {
            GameObject point = new GameObject("LandingPoint");
            point.transform.SetParent(go.transform, false);
            point.transform.localPosition = new Vector3(0f, 0f, z);
            carrier.LandingWay.Add(point.transform);
        }
        return carrier;
    }

    static BattleScene Scene()
    {
        BattleScene s = BattleScene.Build();
        // Moving the enemy to z 5000 keeps it far from the carrier while the landing runs.
        s.Enemy.transform.position = new Vector3(0f, 0f, 5000f);
        RewardItem landing = new RewardItem("Landing", 0);
        // The landing reward pays 30 SOFT, which is the balance asserted after touch-down.
        landing._EarningMoney = new List<CurrencyCost> { new CurrencyCost { Type = CurrencyType.SOFT, Cost = 30 } };
        s.Rewards._rewards.Add(landing);
        return s;
    }

    [Fact]
    public void B8_LandingPressedNearCarrierLandsRepairsReloadsRewardsAndThrottleTakesOff()
    {
        BattleScene s = Scene();
        Mothership carrier = AddCarrier(50f);
        // Firing for 0.3 s lowers the ammo and the health is set to 30, so that the refill to 300
        // and the repair to 100 on landing can be seen.
        s.Run(0.5f);
        VehWeapon gun = s.Player.GetComponentsInChildren<VehWeapon>()[0];
        s.Player._controlFirePrimary = true;
        s.Run(0.3f);
        s.Player._controlFirePrimary = false;
        int ammoAfterFire = gun._ammo;
        s.Player._fireable._health = 30f;

        s.Player._landingPresed = true;
        // Two seconds into the landing it is under way but not finished, and the carrier has
        // claimed the player as its landing ship. After 5 s in all it is complete.
        s.Run(2f);
        Assert.True(s.Player.GetLandingProcess());
        Assert.False(s.Player.GetLandingComplete());
        Assert.Same(s.Player, carrier._landingShip);
        s.Run(3f);

        Assert.True(s.Player.GetLandingComplete());
        Assert.Same(carrier.transform, s.Player.transform.parent);
        Assert.Contains(s.Player, carrier._landedShips);
        Assert.Equal(100f, s.Player._fireable._health);
        Assert.True(ammoAfterFire < 300);
        Assert.Equal(300, gun._ammo);
        Assert.Equal(30, (int)s.Currency.GetCurency(CurrencyType.SOFT).Value);

        // Full throttle on a landed ship starts the take-off. Seven seconds later the ship has
        // left the carrier, is unparented and is no longer in the landed list.
        s.Player._controlMoveForsage = 1;
        s.Run(1f);
        Assert.True(s.Player.GetLandingUppinge());
        s.Run(6f);
        Assert.False(s.Player.GetLanding());
        Assert.Null(s.Player.transform.parent);
        Assert.Empty(carrier._landedShips);
    }

    [Fact]
    public void B8_LandingIsNotStartedFartherThan100FromTheApproachPoint()
    {
        BattleScene s = Scene();
        // An approach point at z 140 is not detected, although z 50 is in the other tests.
        Mothership carrier = AddCarrier(140f);
        s.Run(0.1f);
        Assert.False(s.Player._landingDetected);
        Assert.Null(carrier._landingDetectedShip);

        // Pressing landing while out of range starts nothing, and the pressed flag is cleared
        // rather than left waiting.
        s.Player._landingPresed = true;
        s.Run(0.1f);
        Assert.False(s.Player.GetLandingProcess());
        Assert.False(s.Player._landingPresed);
    }

    [Fact]
    public void B8_DeathDuringLandingCancelsItAndFreesTheCarrier()
    {
        BattleScene s = Scene();
        Mothership carrier = AddCarrier(50f);
        s.Run(0.1f);
        s.Player._landingPresed = true;
        s.Run(0.5f);
        Assert.True(s.Player.GetLandingProcess());

        // Damage of 500 kills the ship mid-landing. The landing must end, the carrier's landing
        // slot must be freed, and the aim target must be cleared.
        s.Player._fireable.AddDamage(null, 500f);
        s.Run(0.1f);

        Assert.True(s.Player.Vehicle_GetDeathStatus());
        Assert.False(s.Player.GetLanding());
        Assert.Null(carrier._landingShip);
        Assert.Null(s.Player.LandingTargetAim);
    }
}
