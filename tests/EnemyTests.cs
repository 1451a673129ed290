/*
 * Checks enemy AI through key holds on a built stage: waking on sight, pursuit, death drops and
 * target bookkeeping. A zombie stays idle until the player walks it into view. It then chases and
 * bites, and on death returns its health bar to the pool and spawns coins, XP and a token. The
 * second test edits the target list directly to show that a zombie stays active while a target
 * remains.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : EngineTest
{
    [Fact]
    public void ZombiesWakeOnSightPursueHurtDieWithTheirDropsAndSleepOutOfSight()
    {
        var s = Stage.Build();
        var barf = Stage.Enemy<DestructibleAICharacterBarf>(10);
        var fish = Stage.Enemy<DestructibleAICharacterFish>(-3);
        Host.Step(20);
        Assert.False(barf.hasAIStarted);
        Assert.Equal(10, barf.transform.position.x, 2);

        Hold(KeyCode.D, 40);
        Assert.True(barf.hasAIStarted);
        var bar = barf.myHealthbar;
        Assert.False(bar.inPool);
        Assert.False(fish.gameObject.activeSelf); // left behind: asleep
        Host.Step(250);
        Assert.True(barf.transform.position.x < 6);
        Assert.True(s.player.myStats.health < s.player.myStats.maxHealth);

        // Setting both drop chances to 1 forces the token drop that is checked below.
        TokenManager.instance.chanceToDrop = TokenManager.instance.chanceToDropMax = 1;
        Hold(KeyCode.L, 80);
        Assert.True(barf.isDead);
        Assert.True(bar.inPool);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "10" && t.transform.parent.name.StartsWith("Popup"));
        var coins = Object.FindObjectsOfType<PickUpCoin>();
        Assert.InRange(coins.Length, 3, 4);
        // Nine coins of value are split over the pieces and rounded up: with 3 pieces each holds
        // 3, and with 4 pieces each holds ceil(2.25) = 3.
        Assert.All(coins, c => Assert.Equal(Mathf.CeilToInt(9f / coins.Length), c.amount));
        Assert.NotEmpty(Object.FindObjectsOfType<PickUpXP>());
        Assert.Single(Object.FindObjectsOfType<PickUpToken>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AZombieStaysAwakeWhileAnyOfItsTargetsIsInSight()
    {
        var s = Stage.Build();
        var barf = Stage.Enemy<DestructibleAICharacterBarf>(3);
        var leaving = Stage.Dummy(5);
        var dying = Stage.Dummy(6);
        leaving.team = dying.team = 1;
        Host.Step(2);
        // The three targets are the player and both team-1 dummies.
        Assert.Equal(3, barf.myTargetManager.targets.Count);
        leaving.transform.position = new Vector3(40, 0.5f, 0);
        Host.Step(1);
        Assert.True(barf.gameObject.activeSelf);
        barf.myTargetManager.Died(dying);
        Assert.True(barf.gameObject.activeSelf);
        // Both the dummy moved out of sight and the dead one have left the list, so only the
        // player remains.
        Assert.Same(s.player, barf.myTargetManager.targets.Single());
    }
}
