using System.Linq;
using UnityEngine;
using Xunit;

public class ContainerTests : EngineTest
{
    static GameObject Ammo(string id)
    {
        var go = Stage.Pickup<PickUpAmmo>(id);
        go.GetComponent<PickUpAmmo>().id = id;
        return go;
    }

    [Fact]
    public void CratesBreakAndDropWhatTheyHold()
    {
        var s = Stage.Build();
        PlayerInfo.instance.inventory["Wep_Shotgun_0"] = 1;
        PlayerInfo.instance.inventory["Ammo_Shotgun"] = 0;
        var crate = Stage.Crate<DestructableContainer>(3);
        crate.itemToDrop.Add(Stage.Pickup<PickUpCoin>("Coin"));
        var ammo = Stage.Crate<DestructableWeaponContainer>(5);
        ammo.itemToDrop.AddRange(new[] { Ammo("Ammo_Pistol"), Ammo("Ammo_Shotgun") });
        var coffin = Stage.Crate<DestructibleContainerCoffin>(7);
        coffin.itemType = DestructibleContainerCoffin.ItemType.zombie;
        var ad = Stage.Crate<DestructibleAdContainer>(9);
        ad.rewards.Add(new RewardItem { item = "gold", amount = 30, dropItem = Stage.Pickup<PickUpCoin>("Gold") });
        ad.rewards.Add(new RewardItem { item = "xp", amount = 8 });
        Host.Step(2);

        Input.SetKey(KeyCode.L, true);
        Host.Step(150);
        Input.ReleaseAll();
        Assert.True(crate.isDead);
        Assert.False(crate.myCollider.enabled);
        Assert.False(crate.myRenderer.enabled);
        Assert.True(ammo.isDead);
        var drop = Object.FindObjectsOfType<PickUpAmmo>().Single();
        Assert.Equal("Ammo_Shotgun", drop.id);
        Assert.Equal(6, drop.amount); // half of the 12 missing
        Assert.True(coffin.isDead);
        Assert.Contains(Object.FindObjectsOfType<DestructibleAICharacterBarf>(), z => z.startActive);
        Assert.Empty(Host.errors);

        ad.TakeDamage(100);
        Assert.InRange(Object.FindObjectsOfType<PickUpCoin>().Count(c => c.name.StartsWith("Gold")), 3, 6);
        Assert.NotEmpty(Object.FindObjectsOfType<PickUpXP>());
    }

    [Fact]
    public void TheAmmoPickFavoursWhatThePlayerLacksMost()
    {
        var s = Stage.Build();
        PlayerInfo.instance.inventory["Wep_Shotgun_0"] = 1;
        Host.Step(1);
        int shotgun = 0;
        for (int i = 0; i < 40; i++)
        {
            PlayerInfo.instance.inventory["Ammo_Pistol"] = 27;   // 10% missing
            PlayerInfo.instance.inventory["Ammo_Shotgun"] = 3;   // 75% missing
            var crate = Stage.Crate<DestructibleContainerCoffin>(3);
            crate.itemToDrop.AddRange(new[] { Ammo("Ammo_Pistol"), Ammo("Ammo_Shotgun") });
            crate.DoDropAmmo();
            var drop = Object.FindObjectsOfType<PickUpAmmo>().Single();
            if (drop.id == "Ammo_Shotgun") shotgun++;
            Object.Destroy(drop.gameObject);
            Object.Destroy(crate.gameObject);
            Host.Step(1);
        }
        Assert.InRange(shotgun, 28, 40);

        PlayerInfo.instance.inventory["Ammo_Pistol"] = 30;
        PlayerInfo.instance.inventory["Ammo_Shotgun"] = 12;
        var full = Stage.Crate<DestructibleContainerCoffin>(3);
        full.itemToDrop.Add(Ammo("Ammo_Pistol"));
        full.DoDropAmmo();
        Assert.Equal(20, Object.FindObjectsOfType<PickUpAmmo>().Single().amount);
    }
}
