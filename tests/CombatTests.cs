/*
 * Drives the player's ranged, melee and grenade combat through simulated key holds and frame
 * steps, then checks ammo, damage, pooled projectiles and HUD text. Each test builds a fresh stage
 * and places enemies or dummies along x. Weapon stats or inventory are changed before the key is
 * pressed, so that the shot uses them. L fires, K stabs, J throws a grenade and Alpha1 switches
 * weapons. Host.Step lets frames pass so that bullets and blasts can land, and most tests end by
 * requiring Host.errors to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : EngineTest
{
    /// <summary>
    /// Counts only projectiles whose collider is enabled, so a projectile object that exists with
    /// its collider off is not counted as in flight.
    /// </summary>
    static int Bullets() => Object.FindObjectsOfType<Projectile>().Count(p => p.col.enabled);

    [Fact]
    public void HeldFireShootsTheZombieSpendsAmmoShowsItAndStabsWhenEmpty()
    {
        var s = Stage.Build();
        var zombie = Stage.Enemy<DestructibleAICharacterBarf>(5, health: 1000);
        Host.Step(10);
        int ammo = PlayerInfo.instance.inventory["Ammo_Pistol"];
        // Five frames is 0.1 s at the 50 frames a second used below, which is under the pistol's
        // 0.3 s interval, so only the shot at 0 s fires and Single expects one projectile.
        Hold(KeyCode.L, 5);
        var bullet = Object.FindObjectsOfType<Projectile>().Single();
        Host.Step(30);
        Assert.Equal(ammo - 1, PlayerInfo.instance.inventory["Ammo_Pistol"]);
        Assert.Equal((ammo - 1).ToString(), s.ui.ammoCount.text);
        // One pistol hit takes 10 off the 1000 health: 1000 - 10 = 990.
        Assert.Equal(990, zombie.myStats.health);

        // A bullet back in the pool no longer answers a pause.
        Host.Step(30);
        Assert.False(bullet.gameObject.activeSelf);
        GameManager.instance.StopEverything();
        Assert.True(bullet.canMove);
        GameManager.instance.StartEverything();

        PlayerInfo.instance.inventory["Ammo_Pistol"] = 0;
        Hold(KeyCode.L, 1);
        // With no ammo, holding the fire key starts a stab instead, which clears canMelee, and no
        // bullet is launched.
        Assert.False(s.player.canMelee);
        Assert.Equal(0, Bullets());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SpreadAndBurstFireAllTheirProjectilesForOneAmmo()
    {
        // Each mode begins with Host.Reset and a new stage, so the second pass sees neither the
        // projectiles nor the inventory of the first.
        foreach (var mode in new[] { "spread", "burst" })
        {
            Host.Reset();
            var s = Stage.Build();
            PlayerInfo.instance.inventory.Remove("Wep_Pistol_0");
            PlayerInfo.instance.inventory["Wep_Shotgun_0"] = 1;
            PlayerInfo.instance.inventory["Ammo_Shotgun"] = 5;
            Host.Step(1);
            // Set after one frame, once the shotgun is in weapons[0], and before the shot is
            // fired.
            s.player.weapons[0].myStats.fireMode = mode;
            Hold(KeyCode.L, 1);
            Assert.Equal(3, Bullets());
            Assert.Equal(4, PlayerInfo.instance.inventory["Ammo_Shotgun"]);
            // Burst projectiles are compared by height and spread projectiles by z rotation; three
            // distinct values mean that no two of the three coincide.
            var shots = Object.FindObjectsOfType<Projectile>().Select(p => mode == "burst" ? p.transform.position.y : p.transform.eulerAngles.z);
            Assert.Equal(3, shots.Distinct().Count());
        }
    }

    [Fact]
    public void HitsCritPierceSpareTheTeamAndBlockadesTakeBlockerDamage()
    {
        var s = Stage.Build();
        var near = Stage.Dummy(4);
        var far = Stage.Dummy(7);
        // Team 1 is the shooter's team, so the first shot passes the far dummy without harming it.
        far.team = 1;
        Host.Step(1);
        var pistol = s.player.weapons[0].myStats;
        pistol.critChance = 100;
        pistol.passTrhough = 1;
        Hold(KeyCode.L, 1);
        Host.Step(40);
        // critChance 100 makes the hit a crit, so the near dummy loses damage * critAmount;
        // passTrhough 1 lets the shot continue past it.
        Assert.Equal(1000 - pistol.damage * pistol.critAmount, near.myStats.health);
        Assert.Equal(1000, far.myStats.health);

        far.team = 0;
        Host.Step(20);
        // -1 turns crits off so that the damage checked next is exact.
        pistol.critChance = -1;
        near.blockade = true;
        pistol.damageVsBlockers = 3;
        near.myStats.health = 1000;
        Hold(KeyCode.L, 1);
        Host.Step(40);
        // A blockade takes damageVsBlockers instead of plain damage, so 1000 - 3 = 997, while the
        // pierced shot still hits the far dummy for plain damage.
        Assert.Equal(1000 - pistol.damageVsBlockers, near.myStats.health);
        Assert.Equal(1000 - pistol.damage, far.myStats.health);

        // A unit of the shooter's team does not stop a shot that has no pierce left.
        near.team = 1;
        pistol.passTrhough = 0;
        // Restored so that the next check counts only this shot.
        far.myStats.health = 1000;
        Hold(KeyCode.L, 1);
        Host.Step(40);
        Assert.Equal(1000 - pistol.damage, far.myStats.health);
    }

    [Fact]
    public void AnExplosiveShotHurtsEveryEnemyAroundItsImpact()
    {
        var s = Stage.Build();
        PlayerInfo.instance.inventory.Remove("Wep_Pistol_0");
        PlayerInfo.instance.inventory["Wep_Launcher_0"] = 1;
        PlayerInfo.instance.inventory["Ammo_Launcher"] = 2;
        // The dummies at 5 and 6.5 are 1.5 apart, so a single impact must reach both.
        var a = Stage.Dummy(5);
        var b = Stage.Dummy(6.5f);
        Host.Step(1);
        Hold(KeyCode.L, 1);
        Host.Step(60);
        Assert.True(a.myStats.health < 1000);
        Assert.True(b.myStats.health < 1000);
    }

    [Fact]
    public void TheFireIntervalSetsTheRateOfHeldFire()
    {
        var s = Stage.Build();
        Host.Step(1);
        int ammo = PlayerInfo.instance.inventory["Ammo_Pistol"];
        Hold(KeyCode.L, 50); // one second at a 0.3 s interval: shots at 0, 0.3, 0.6 and 0.9 s
        Assert.Equal(ammo - 4, PlayerInfo.instance.inventory["Ammo_Pistol"]);
    }

    [Fact]
    public void ADestructableDiesOnceAndDropsItsItemsOnce()
    {
        Stage.Build();
        var crate = new GameObject("Crate").AddComponent<Destructable>();
        crate.itemToDrop.Add(Stage.Pickup<PickUpCoin>("Coin"));
        crate.myStats.health = 10;
        // The second hit lands on a crate that is already dead, so it must neither kill it again
        // nor drop a second coin.
        crate.TakeDamage(15);
        crate.TakeDamage(15);
        Assert.True(crate.isDead);
        Assert.Single(Object.FindObjectsOfType<PickUpCoin>());
    }
}

/// <summary>
/// Covers the knife swing on the ground and in the air, weapon switching and a thrown grenade, each
/// on a fresh stage.
/// </summary>
public class MeleeAndGrenadeTests : EngineTest
{
    [Fact]
    public void TheKnifeSlicesAZombieInFrontWithItsEffect()
    {
        var s = Stage.Build();
        var zombie = Stage.Enemy<DestructibleAICharacterBarf>(1.3f, health: 20);
        // A negative x puts this dummy behind the player, outside the forward swing.
        var behind = Stage.Dummy(-1.5f);
        Host.Step(2);
        Hold(KeyCode.K, 1);
        // canMelee drops on the frame of the swing and returns within 30 frames.
        Assert.False(s.player.canMelee);
        Host.Step(30);
        Assert.True(s.player.canMelee);
        Assert.True(zombie.isDead);
        Assert.Equal(DeathType.horizontalSlice, zombie.deathType);
        Assert.Equal(1000, behind.myStats.health);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("FX_Slash"));

        // In the air the swing is a vertical slice: double damage.
        var dummy = Stage.Dummy(1.3f);
        Host.Step(2);
        // Marking the player as falling before MeleeAttack selects the airborne vertical slice.
        s.player.falling = true;
        s.player.MeleeAttack();
        Host.Step(30);
        // The vertical slice deals double damage: 1000 - 2 * damage.
        Assert.Equal(1000 - 2 * s.player.meleeWeapon.myStats.damage, dummy.myStats.health);
        Assert.Equal(DeathType.verticleSlice, dummy.deathType);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SwitchingWeaponsShowsTheNextOneAndAGrenadeExplodesOnTheEnemiesAround()
    {
        var s = Stage.Build();
        PlayerInfo.instance.inventory["Wep_Shotgun_0"] = 1;
        PlayerInfo.instance.inventory["Ammo_Shotgun"] = 7;
        var a = Stage.Dummy(4);
        var b = Stage.Dummy(5.5f);
        Host.Step(2);
        var first = s.player.weapons[0];
        Hold(KeyCode.Alpha1, 1);
        // Alpha1 selects a weapon other than the starting one, here the shotgun added to the
        // inventory, and the HUD then shows that weapon's ammo under its ammoID and its weaponHud
        // sprite.
        Assert.NotSame(first, s.player.weapons[s.player.currentWeapon]);
        Assert.Equal(PlayerInfo.instance.inventory[s.player.weapons[s.player.currentWeapon].myStats.ammoID].ToString(), s.ui.ammoCount.text);
        Assert.Same(s.player.weapons[s.player.currentWeapon].weaponHud, s.ui.weaponIcon.sprite);

        int grenades = PlayerInfo.instance.grenades;
        Hold(KeyCode.J, 1);
        Assert.Equal((grenades - 1).ToString(), s.ui.grenadeCount.text);
        // 120 frames cover the grenade's flight and its explosion over both dummies.
        Host.Step(120);
        var thrown = Object.FindObjectsOfType<Grenade>().Single();
        Assert.True(thrown.hasExploded);
        Assert.True(a.myStats.health < 1000);
        Assert.True(b.myStats.health < 1000);
        Assert.Empty(Host.errors);
    }
}
