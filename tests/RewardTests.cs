using System.Linq;
using UnityEngine;
using Xunit;

public class PickupTests : EngineTest
{
    static PickUp Drop<T>(string name, float x, int amount, string id = null) where T : PickUp
    {
        var p = Object.Instantiate(Stage.Pickup<T>(name), new Vector3(x, 0.5f, 0), Quaternion.identity).GetComponent<T>();
        p.id = id;
        p.amount = amount;
        p.StartUp(p.transform.position);
        return p;
    }

    [Fact]
    public void EachPickupFliesToTheHudAndIsCreditedAndAnUncollectedOneBlinksBackToThePool()
    {
        var s = Stage.Build();
        Host.Step(1);
        PlayerInfo.instance.inventory["Ammo_Pistol"] = 20;
        int gold = PlayerInfo.instance.gold, dake = PlayerInfo.instance.dake, xp = PlayerInfo.instance.xp;
        var pickups = new[]
        {
            Drop<PickUpCoin>("Coin", 2f, 5), Drop<PickUpAmmo>("Ammo", 2f, 5, "Ammo_Pistol"), Drop<PickUpDake>("Dake", 2f, 3),
            Drop<PickUpHealthPack>("Pack", 2f, 1), Drop<PickUpToken>("Token", 2f, 1), Drop<PickUpXP>("XP", 2f, 7),
        };
        var lost = Drop<PickUpCoin>("Lost", -8, 5);
        lost.decay = 2;
        lost.StartUp(lost.transform.position);
        Input.SetKey(KeyCode.D, true);
        Host.Step(30);
        Input.ReleaseAll();
        Assert.All(pickups, p => Assert.True(p.collected));
        Assert.True(lost.canGroup.color.a < 1);
        Host.Step(120);
        Assert.Equal(gold + 5, PlayerInfo.instance.gold);
        Assert.Equal("25", s.ui.ammoCount.text);
        Assert.Equal(dake + 3, PlayerInfo.instance.dake);
        Assert.Equal(1, s.player.healthPack);
        Assert.Equal(1, UISalvage.instance.tokensColleted);
        Assert.Equal(xp + 7, PlayerInfo.instance.xp);
        Assert.False(lost.collected);
        Assert.False(lost.gameObject.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<UIMovementItem>());
        Assert.Empty(Host.errors);
    }
}
