/*
 * Checks PlayerInfo on its own: starting inventory, gold and dake spending, inventory caps, XP
 * levels and health, difficulty, save and load, persistence across scene loads, life recharge and
 * the timed buff. Each test adds a fresh PlayerInfo to a new GameObject after the engine reset, so
 * it begins as a new player. Tests that depend on time write past UTC ticks into PlayerPrefs to
 * simulate time that has gone by.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerInfoTests : EngineTest
{
    /// <summary>
    /// Adding the component is enough; no further set-up call is made before the fields are read.
    /// </summary>
    static PlayerInfo Load() => new GameObject("PlayerInfo").AddComponent<PlayerInfo>();

    [Fact]
    public void NewPlayerStartsWithWhatTheBootcampNeeds()
    {
        var p = Load();
        Assert.True(p.doneLoading);
        foreach (var id in new[] { "Bag_0", "Wep_Knife_0", "Wep_Grenade_0", "Wep_Pistol_0" }) Assert.True(p.inventory.ContainsKey(id), id);
        Assert.True(p.inventory["Ammo_Pistol"] > 0);
        Assert.Equal(1, p.level);
        // levels is read by level number, so levels[1] holds the health of level 1.
        Assert.Equal(p.levels[1].health, p.currentHealth);
        Assert.Equal(p.maxLives, p.lives);
        Assert.Equal(p.myBag.grenadeCount, p.grenades);
    }

    [Fact]
    public void CurrenciesAreSpentOnlyWhenThereIsEnough()
    {
        var p = Load();
        var money = new GameObject("Money").AddComponent<UIMoney>();
        money.gold = new GameObject("Gold").AddComponent<Text>();
        money.dake = new GameObject("Dake").AddComponent<Text>();
        p.AddGold(1500);
        // A UIMoney present in the scene updates with thousands separators, and gold is saved
        // under Coins.
        Assert.Equal("1,500", money.gold.text);
        Assert.Equal(1500, PlayerPrefs.GetInt("Coins", 0));
        Assert.True(p.MakePurchaseGold(500));
        // 1500 - 500 leaves 1000, so 1001 is refused and gold stays at 1000.
        Assert.False(p.MakePurchaseGold(1001));
        Assert.Equal(1000, p.gold);
        p.AddDake(30, false);
        // With 30 dake, 31 is refused and 30 spends it all.
        Assert.False(p.MakePurchaseDake(31));
        Assert.True(p.MakePurchaseDake(30));
        Assert.Equal("0", money.dake.text);
    }

    [Fact]
    public void ItemsAreAddedToTheirCapAndRemovedDownToNothing()
    {
        var p = Load();
        p.AddInventoryItem("Ammo_Shotgun", 25, 30);
        // 25 + 10 is capped at 30.
        p.AddInventoryItem("Ammo_Shotgun", 10, 30);
        Assert.Equal(30, p.inventory["Ammo_Shotgun"]);
        // Removing more than is held stops at 0 and keeps the key; with both true flags, the next
        // call removes the entry.
        p.RemoveInventoryItem("Ammo_Shotgun", 40);
        Assert.Equal(0, p.inventory["Ammo_Shotgun"]);
        p.RemoveInventoryItem("Ammo_Shotgun", 1, true, true);
        Assert.False(p.inventory.ContainsKey("Ammo_Shotgun"));
        p.AddInventoryItem("Bag_1", 1);
        // Bag_1 sets the ammo multiplier to 1.5.
        Assert.Equal(1.5f, p.myBag.ammoMultiplier);
    }

    [Fact]
    public void XPRaisesTheLevelAtEachThresholdUpToTheCap()
    {
        var p = Load();
        p.RemoveHealth(30);
        // XP one short of levels[3].amountNeeded leaves level 2, so amountNeeded is the total
        // needed to reach that level.
        p.AddXP(p.levels[3].amountNeeded - 1);
        Assert.Equal(2, p.level);
        p.AddXP(1);
        Assert.Equal(3, p.level);
        // The level-up refills health to the new level's maximum despite the 30 lost earlier.
        Assert.Equal(p.levels[3].health, p.currentHealth);
        Assert.Equal(p.levels[3].health, p.maxHealth);
        p.AddXP(1000000);
        // Huge XP stops at levelCap, which is the last index of levels.
        Assert.Equal(p.levelCap, p.level);
        Assert.Equal(p.levels.Count - 1, p.levelCap);
        p.RemoveHealth(10000);
        // GetHealthPercent is a 0 to 1 fraction held at both ends.
        Assert.Equal(0, p.GetHealthPercent());
        p.AddHealth(100000);
        Assert.Equal(1, p.GetHealthPercent());
    }

    [Fact]
    public void DifficultyComparesTheEnemysLevelWithThePlayers()
    {
        var p = Load();
        p.AddXP(p.levels[5].amountNeeded);
        // For a level 5 player, enemy levels 2, 4, 5, 7 and 8 map to difficulties 0 to 4.
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, new[] { 2, 4, 5, 7, 8 }.Select(p.GetDifficulty));
    }

    [Fact]
    public void ASavedPlayerLoadsAgainWithTheSameValues()
    {
        var p = Load();
        p.AddGold(70); p.AddDake(5, false); p.AddXP(120); p.grenades = 1; p.currentLevel = 2; p.currentStage = 4;
        p.AddInventoryItem("Wep_Shotgun_0", 1);
        p.RemoveHealth(7);
        p.SavePlayerData(true);
        UnityEngine.Object.Destroy(p.gameObject);
        // Destroy is processed by this frame step, so the next Load does not meet the old
        // instance.
        Host.Step();
        var q = Load();
        Assert.NotSame(p, q);
        // 120 XP gives level 2.
        Assert.Equal((70, 5, 120, 2, 1, 2, 4), (q.gold, q.dake, q.xp, q.level, q.grenades, q.currentLevel, q.currentStage));
        Assert.Equal(q.maxHealth - 7, q.currentHealth);
        Assert.Equal(1, q.inventory["Wep_Shotgun_0"]);
    }

    [Fact]
    public void PlayerInfoIsKeptAcrossScenesAndNotDoubled()
    {
        var p = Load();
        SceneManager.LoadScene("MainMenu");
        Host.Step();
        // After the scene load the same instance is still alive.
        Assert.True(p);
        Assert.Same(p, PlayerInfo.instance);
        var second = Load();
        Host.Step();
        // The duplicate is destroyed by the next frame, Unity's null check makes it read as false,
        // and the first instance stays the instance.
        Assert.False(second);
        Assert.Same(p, PlayerInfo.instance);
    }

    [Fact]
    public void LivesRefillOnePerChargeTimeUpToTheMaximum()
    {
        var p = Load();
        p.lives = 1;
        // LifeTime holds the ticks of the last charge: 2.5 charge times ago gives two lives, 1 + 2
        // = 3, and leaves half a charge time toward the next.
        PlayerPrefs.SetString("LifeTime", DateTime.UtcNow.AddSeconds(-2.5 * p.lifeChargetime).Ticks.ToString());
        float into = p.CheckLivesSeconds();
        Assert.Equal(3, p.lives);
        Assert.InRange(into, 0.49f * p.lifeChargetime, 0.51f * p.lifeChargetime);
        // After 100 charge times the lives stop at maxLives, and AddLife does not go past it.
        PlayerPrefs.SetString("LifeTime", DateTime.UtcNow.AddSeconds(-100 * p.lifeChargetime).Ticks.ToString());
        Host.Step();
        Assert.Equal(p.maxLives, p.lives);
        p.AddLife(false);
        Assert.Equal(p.maxLives, p.lives);
    }

    [Fact]
    public void TheDayBoostLastsItsDays()
    {
        var p = Load();
        Assert.False(p.HasBuff());
        p.AddBuff(1);
        Assert.True(p.HasBuff());
        // Moving BuffEnd one second into the past ends the buff.
        PlayerPrefs.SetString("BuffEnd", DateTime.UtcNow.AddSeconds(-1).Ticks.ToString());
        Assert.False(p.HasBuff());
    }
}
