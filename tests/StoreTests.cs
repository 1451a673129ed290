/*
 * Checks the in-game store, real-money purchases and the health, grenade and life shops through
 * their effects on PlayerInfo. Store builds a purchase menu with five category lists filled by
 * Item, where a key other than none makes a USD item and none makes a Dake item. The tests open
 * categories, select rows and buy, then read currency, inventory and flags. Real-money buys grant
 * nothing until UnityPurchasing.ApproveNextPurchase is called before the click.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : MenuTest
{
    /// <summary>
    /// name joins item and amount, for example Coins2.
    /// </summary>
    static PurchaseInfo Item(string item, float cost, int amount, string key = "none") =>
        new PurchaseInfo { key = key, name = item + amount, item = item, currency = key == "none" ? "Dake" : "USD", cost = cost, amount = amount };

    static UIPurchaseMenu Store()
    {
        var store = Ui<UIPurchaseMenu>();
        store.item = Ui<UIPurchaseItem>();
        store.listItem = Host.NewPrefab("Row");
        Host.Wire(store.listItem.AddComponent<UIPurchaseSelection>());
        // Category indices: 0 Dake, 1 Coins, 2 Parts, 3 Day Boost, 4 Starter. Each list gets a tab
        // image.
        foreach (var items in new[]
        {
            new[] { Item("Dake", 0.99f, 100, "dake_100") }, new[] { Item("Coins", 10, 1), Item("Coins", 20, 2) },
            new[] { Item("Parts", 20, 2) }, new[] { Item("Day Boost", 30, 1) }, new[] { Item("Starter", 4.99f, 50, "starter") },
        })
        {
            store.lists.Add(new PurchaseList { purchase = items.ToList() });
            store.catButtons.Add(Ui<UnityEngine.UI.Image>("Tab"));
        }
        return store;
    }

    [Fact]
    public void TheStoreShowsItsCategoriesAndBuysCoinsPartsAndABoostWithDake()
    {
        Shop();
        var end = Stage.Salvage();
        var store = Store();
        Host.Step(1);
        store.OnClickOpenShop();
        Assert.True(store.menu.activeSelf);
        Assert.Equal("Parts", store.item.itemType.text);
        store.OnClickSelectCatagory(1);
        Assert.Equal(2, store.currentitems.Count);
        Assert.Equal(store.selectColor, store.catButtons[1].color);
        // Row 1 is the Coins item with amount 2 and cost 20, and its shown amount must be 250.
        store.SelectedNewItem(1);
        Assert.Equal("250", store.item.amount.text);

        int gold = PlayerInfo.instance.gold;
        // The first buy with no Dake leaves gold unchanged. After 100 Dake is added, the buy gives
        // 250 gold and leaves 80 Dake, a cost of 20.
        store.OnClickPurchaseItem();
        Assert.Equal(gold, PlayerInfo.instance.gold);
        PlayerInfo.instance.AddDake(100, false);
        store.OnClickPurchaseItem();
        Assert.Equal(gold + 250, PlayerInfo.instance.gold);
        Assert.Equal(80, PlayerInfo.instance.dake);

        store.OnClickSelectCatagory(2);
        // Parts credit levels[1].parts2 in total across the salvage tokens, and 200 frames later
        // the salvage menu item shows.
        store.OnClickPurchaseItem();
        Assert.Equal(PlayerInfo.instance.levels[1].parts2, end.tokens.Sum(t => PlayerInfo.instance.inventory.TryGetValue(t.id, out int n) ? n : 0));
        Host.Step(200);
        Assert.True(end.menuItem.activeSelf);

        store.OnClickSelectCatagory(3);
        store.OnClickPurchaseItem();
        Assert.True(PlayerInfo.instance.HasBuff());
        // Parts cost 20 (80 to 60) and the boost 30 (60 to 30).
        Assert.Equal(30, PlayerInfo.instance.dake);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void RealMoneyPurchasesAnswerUnpaidAndGrantDakeOrTheStarterPackWhenApproved()
    {
        var billing = Ui<PurchaseManager>();
        billing.purchaseInfo.Add(Item("Dake", 0.99f, 100, "dake_100"));
        billing.purchaseInfoNonConsumable.Add(Item("Starter", 4.99f, 50, "starter"));
        var iap = Ui<UIIAP>();
        iap.iaps.Add(new DakePuchase { id = "dake_100", amount = 100 });
        var menu = Ui<MainMenuController>();
        var store = Store();
        Host.Step(1);
        iap.OnClickShow();
        Assert.True(iap.menu.activeSelf);
        // An unapproved buy leaves Dake at 0. After approval, the same click grants 100.
        iap.OnClickBuy(0);
        Assert.Equal(0, PlayerInfo.instance.dake);

        UnityPurchasing.ApproveNextPurchase();
        iap.OnClickBuy(0);
        Assert.Equal(100, PlayerInfo.instance.dake);

        store.OnClickSelectCatagory(4);
        // The starter pack also needs approval. Once granted it adds 50 Dake (100 to 150), shows
        // menu.multi and logs an IAP event.
        store.OnClickPurchaseItem();
        Assert.False(PlayerInfo.instance.hasStarterPack);
        UnityPurchasing.ApproveNextPurchase();
        store.OnClickPurchaseItem();
        Assert.True(PlayerInfo.instance.hasStarterPack);
        Assert.Equal(150, PlayerInfo.instance.dake);
        Assert.True(menu.multi.activeSelf);
        Assert.Contains(AnalyticsManager.instance.events, e => e.StartsWith("MadeIAP"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheHealthGrenadeAndLifeShopsShowTheirStateAndBuyRefusingWhenShort()
    {
        var menu = Ui<MainMenuController>();
        var health = Ui<UIHealthMenu>();
        for (int i = 0; i < 11; i++) health.healthSprites.Add(new Sprite());
        for (int i = 0; i < 3; i++) health.healthHeads.Add(new Sprite());
        var grenades = Ui<UIGrenade>();
        var lives = Ui<UILifeRegen>();
        var p = PlayerInfo.instance;
        p.currentHealth = 40;
        // Gold is set to exactly 230. At 40 of 100 health the shop offers +60, and buying restores
        // full health.
        p.AddGold(230 - p.gold);
        health.Show();
        Assert.Equal("40/100", health.healthValue.text);
        Assert.Equal("+60", health.healValue.text);
        health.OnClickBuy();
        Assert.Equal(100, p.currentHealth);
        Assert.True(health.fullhealth.activeSelf);
        int gold = p.gold;
        // With no gold and health at 75, the not-enough-gold notice shows. The gold is put back
        // afterwards.
        p.AddGold(-gold);
        p.currentHealth = 75;
        health.SetHealthVales();
        Assert.True(health.notenoughGold.activeSelf);
        Assert.False(health.fullhealth.activeSelf);
        p.AddGold(gold);

        // One grenade short, a buy fills up to the bag's count and shows max. A second buy when
        // one short again must show coinWarning and leave the count one short.
        p.grenades = p.myBag.grenadeCount - 1;
        grenades.SetUp();
        grenades.OnClickBuy();
        Assert.Equal(p.myBag.grenadeCount, p.grenades);
        Assert.True(grenades.max.activeSelf);
        p.grenades--;
        grenades.OnClickBuy();
        Assert.True(menu.coinWarning.activeSelf);
        Assert.Equal(p.myBag.grenadeCount - 1, p.grenades);

        // With one life missing the cost is 60. The buy fails with no Dake; after 60 Dake is added
        // it restores the last life and spends all of it.
        p.lives = p.maxLives - 1;
        p.CheckLivesSeconds();
        Host.Step(1);
        Assert.Equal(60, lives.curCost);
        lives.OnClickBuy();
        Assert.Equal(p.maxLives - 1, p.lives);
        p.AddDake(60, false);
        lives.OnClickBuy();
        Assert.Equal(p.maxLives, p.lives);
        Assert.Equal(0, p.dake);
        Assert.Empty(Host.errors);
    }
}
