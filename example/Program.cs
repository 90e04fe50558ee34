/*
 * Builds the battle, holds the player's throttle and gun trigger, and steps the game one 0.02 s
 * frame at a time until the enemy is gone or 60 s of game time pass. The secondary trigger is
 * pressed on the first target lock and released once the launcher's ammo drops. It then prints the
 * state of the ships, weapons, rewards, wallet, statistics and Photon properties, and returns 0.
 */
using System;
using System.Globalization;
using UnityEngine;

// The start: loads the battle scene, flies the player's ship at the enemy as a user would
// (throttle, guns, then a missile once the target is locked) and reports from the game's state.
public static class Program
{
    public static int Main()
    {
        // Invariant culture on this and future threads, so the "0.00" formats print a dot as the
        // decimal separator.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        BattleScene scene = BattleScene.Build();
        VehShip player = scene.Player;
        VehShip enemy = scene.Enemy;
        FireableObjects enemyHealth = enemy.GetComponent<FireableObjects>();
        const float dt = 0.02f;
        const float timeLimit = 60f;

        player._controlMoveForsage = 1;
        player._controlFirePrimary = true;

        float lockedAt = -1f;
        float missileAt = -1f;
        // scene.Enemy compares equal to null once the enemy is destroyed; the time cap allows at
        // most 60 / 0.02 = 3000 frames.
        while (scene.Enemy != null && Time.time < timeLimit)
        {
            scene.Run(dt, dt);

            // Only the first lock counts: its time is kept and the secondary trigger is held from
            // then on.
            if (lockedAt < 0f && player.AnyTargetLocked())
            {
                lockedAt = Time.time;
                player._controlFireSecodary = true;
            }
            // Ammo below _ammoMax, for example 3 of 4, means a missile has left; the launch time
            // is kept and the trigger released, so no later lock presses it again.
            if (missileAt < 0f && player._controlFireSecodary && player.Vehicle_GetSecondaryAmmo() < player.GetCurrentSecondaryWeapon()._ammoMax)
            {
                missileAt = Time.time;
                player._controlFireSecodary = false;
            }
        }

        VehWeapon gun = player.GetPrimaryWeapons()[0];
        VehWeapon launcher = player.GetCurrentSecondaryWeapon();
        Vector3 p = player.transform.position;

        Console.WriteLine("Battle ran {0:0.00} s of game time", Time.time);
        Console.WriteLine("Player ship: {0} at ({1:0.0}, {2:0.0}, {3:0.0}), speed {4}", player._ship._shipDisplayName, p.x, p.y, p.z, player.GetSpeed());
        // Shots fired are the ammo spent: with 300 max and 180 left, that is 120 shots.
        Console.WriteLine("Gun: {0} shots, ammo {1}/{2}, overheat {3:0.00}", gun._ammoMax - gun.Weapon_GetAmmoCnt(), gun.Weapon_GetAmmoCnt(), gun._ammoMax, gun.GetWeaponOverheat());
        Console.WriteLine("Target locked: {0}", lockedAt < 0f ? "no" : "yes, at " + lockedAt.ToString("0.00") + " s");
        Console.WriteLine("Missiles: {0} launched{1}, ammo {2}/{3}", launcher._ammoMax - launcher.Weapon_GetAmmoCnt(), missileAt < 0f ? "" : " (first at " + missileAt.ToString("0.00") + " s)", launcher.Weapon_GetAmmoCnt(), launcher._ammoMax);
        Console.WriteLine("Enemy health: {0:0.0}/{1:0.0}", enemyHealth._health, enemyHealth._healthMax);
        Console.WriteLine("Enemy destroyed: {0}", scene.Enemy == null ? "yes, killed by " + enemy.Killer.name : "no");
        foreach (RewardItem r in scene.Rewards.GetRewards())
            Console.WriteLine("Reward: {0} x{1} at level {2}, {3} coins each", r.GetName(), r.GetRewardCount(), (int)r.GetRewardMultiplayer(), (int)r.GetRewardValue(CurrencyType.SOFT));
        Console.WriteLine("Coins: {0}", (int)scene.Currency.GetCurency(CurrencyType.SOFT).Value);
        foreach (StatisticLabel l in scene.Stats._labels)
            Console.WriteLine("Statistic {0}: {1}", l._name, l._value);
        foreach (CustomProperties key in new[] { CustomProperties.FRAG_SCORE, CustomProperties.DEATH_SCORE, CustomProperties.POINTS_SCORE })
            Console.WriteLine("Player property {0}: {1}", key, PhotonNetwork.player.customProperties[key.ToString()]);
        return 0;
    }
}
