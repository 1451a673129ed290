/*
 * Drives three boss types through a stage built by Stage.Build: a drone, a forest boss and a swamp
 * boss. Each test places the boss with Stage.Enemy at an x position with a set health, fills in
 * the fields that the boss reads, then advances the engine with Host.Step and checks the boss
 * state, the boss health UI, spawned projectiles, enemies and pickups. Every test ends by
 * asserting that the host recorded no errors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : EngineTest
{
    /// <summary>
    /// Builds a bare object at (x, y, 0) and returns its transform, used below as path points,
    /// start points and spawn points.
    /// </summary>
    static Transform Point(float x, float y) => new GameObject("Point") { transform = { position = new Vector3(x, y, 0) } }.transform;

    [Fact]
    public void TheDroneHoversFiresRetreatsAtItsHealthMarkAndDies()
    {
        var s = Stage.Build();
        var drone = Stage.Enemy<DestructableCharacterBossDrone>(8, health: 100);
        drone.rigidBody.gravityScale = 0;
        drone.myProjectile = Resources.Load<GameObject>("Prefabs/Bullet");
        drone.weaponEffects.Add(new GameObject("Muzzle").AddComponent<Animator>());
        // Two hover positions: the first starts at (8,4) and runs between x 7 and 10, the second
        // starts at (14,4) and runs between x 13 and 16, each with a health mark of 0.5.
        for (int i = 0; i < 2; i++)
            drone.positions.Add(new DronePosition
            {
                pipeDrop = new GameObject("Pipe").AddComponent<Animator>(), startPosition = Point(8 + 6 * i, 4),
                positions = new List<Transform> { Point(7 + 6 * i, 4), Point(10 + 6 * i, 4) },
                speed = 10, healthAmt = 0.5f, fireRate = 1, damage = 5, fireType = "spread", projectileCount = 3,
            });
        // The first pipe starts disabled, so the later check that it is enabled shows that the
        // retreat switched it on.
        drone.positions[0].pipeDrop.enabled = false;
        Host.Step(1);
        Assert.True(UIBossHealth.instance.obj.activeSelf);
        Assert.Equal(1, UIBossHealth.instance.healthBar.value);
        Host.Step(5);
        // After five steps there must be exactly three team-0 projectiles, matching one spread
        // volley of projectileCount 3.
        Assert.Equal(3, Object.FindObjectsOfType<Projectile>().Count(p => p.team == 0));

        // 60 damage leaves 40 of 100, below the 0.5 mark, so the drone retreats and the health
        // text reads "40/100".
        drone.TakeDamage(60);
        Assert.Equal(DestructableCharacterBossDrone.DroneBossState.Retreate, drone.currentBossState);
        Assert.True(drone.positions[0].pipeDrop.enabled);
        Assert.Equal("40/100", UIBossHealth.instance.amount.text);
        Host.Step(150);
        Assert.Equal(DestructableCharacterBossDrone.DroneBossState.Idle, drone.currentBossState);
        // Back at Idle with x above 12, the drone has moved on toward the second position, whose
        // points lie at x 13 and 16.
        Assert.True(drone.transform.position.x > 12);

        // The remaining 40 health brings it to zero.
        drone.TakeDamage(40);
        Assert.True(drone.isDead);
        Assert.False(UIBossHealth.instance.obj.activeSelf);
        Assert.NotEmpty(Object.FindObjectsOfType<PickUpXP>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheForestBossCallsItsAmbushWavesAndDropsXPAndAToken()
    {
        var s = Stage.Build();
        var forest = Stage.Enemy<DestructableCharacterBossForest>(8, health: 100);
        forest.ambushInfo = new AmbushInfo { numberOfZombies = 2 };
        forest.ambushDelay = 1;
        Host.Step(1);
        // Both the chance and its maximum are set to 1 before the kill; the test then expects
        // exactly one token and a token total of 1.
        TokenManager.instance.chanceToDrop = TokenManager.instance.chanceToDropMax = 1;
        // With ambushDelay 1, the 55 steps must be enough for the wave of numberOfZombies 2 to
        // appear with its AI started.
        Host.Step(55);
        var wave = Object.FindObjectsOfType<DestructibleAICharacterBarf>();
        Assert.Equal(2, wave.Length);
        Assert.All(wave, z => Assert.True(z.hasAIStarted));

        forest.TakeDamage(100);
        // One step passes after the lethal hit before the drops are counted.
        Host.Step(1);
        Assert.True(forest.isDead);
        Assert.NotEmpty(Object.FindObjectsOfType<PickUpXP>());
        Assert.Single(Object.FindObjectsOfType<PickUpToken>());
        Assert.Equal(1, TokenManager.instance.total);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheSwampBossSwipesThePlayersZoneIsHealedByItsFlowersAndDazedWhenTheyDie()
    {
        var s = Stage.Build();
        var swamp = Stage.Enemy<DestructableCharacterBossSwamp>(10, health: 1000);
        // A 3 by 3 trigger box at the origin, used as the zone of the center attack point.
        var zone = new GameObject("Zone").AddComponent<TriggerSwampBossZone>();
        var box = zone.gameObject.AddComponent<BoxCollider2D>();
        box.isTrigger = true; box.size = new Vector2(3, 3);
        swamp.zones.Add(new SwampBossZone
        {
            bossPos = Point(10, 0.5f),
            triggerItems = { new SwampBossTriggerItem { pointType = DestructableCharacterBossSwamp.AttackPoint.center, myZone = zone } },
            flowerSpawn = { Point(5, 0.5f), Point(7, 0.5f) },
        });
        // Up to two flowers, 10 damage per attack, and a heal of 100 every healInterval 5, which
        // the health check after the 500 damage relies on.
        swamp.actions.Add(new SwampAction { ambushInfo = new AmbushInfo(), attackSpeed = 1, flowerNumberMax = 2, damage = 10, healInterval = 5, healAmount = 100 });
        swamp.flower = Stage.Prefab("Prefabs/Flower", "Flower");
        var flower = swamp.flower.AddComponent<DestructableContainerFlower>();
        flower.myCollider = swamp.flower.AddComponent<BoxCollider2D>();
        flower.itemToDrop.Add(Stage.Pickup<PickUpCoin>("Coin"));
        Host.Wire(flower);
        // After 250 steps both flowers have spawned, the second flower marker in the boss UI is
        // shown, and the player has taken damage.
        Host.Step(250);
        Assert.Equal(2, swamp.flowers.Count);
        Assert.True(UIBossHealth.instance.flowers[1].activeSelf);
        Assert.True(s.player.myStats.health < s.player.myStats.maxHealth);

        // 500 damage leaves 500 of 1000; the living flowers' heals must raise it above 500 within
        // the next 250 steps.
        swamp.TakeDamage(500);
        Host.Step(250);
        Assert.True(swamp.myStats.health > 500);

        // The flowers are copied first, so the loop does not walk the boss's list while their
        // deaths may change it.
        var dead = swamp.flowers.ToList();
        foreach (var f in dead) f.TakeDamage(10000);
        // With every flower dead the boss is dazed, and the first flower marker is hidden.
        Assert.Equal(DestructableCharacterBossSwamp.SwampBossState.Dazzed, swamp.currentBossState);
        Assert.False(UIBossHealth.instance.flowers[0].activeSelf);

        // A dead flower checked again neither tells the boss nor drops its items again.
        Host.Step(260);
        Assert.Equal(DestructableCharacterBossSwamp.SwampBossState.Retreate, swamp.currentBossState);
        int coins = Object.FindObjectsOfType<PickUpCoin>().Length;
        dead[0].DeadCheck();
        Assert.Equal(DestructableCharacterBossSwamp.SwampBossState.Retreate, swamp.currentBossState);
        Assert.Equal(coins, Object.FindObjectsOfType<PickUpCoin>().Length);
        Assert.Empty(Host.errors);
    }
}
