/*
 * Builds menu-scene objects in code from the game's classes and checks the map, the stage start,
 * the loading scene, the weapon shop, the settings, the languages and the main menu. MenuTest adds
 * a PlayerInfo and the menu managers. Shop and Ui build UI components with their lists filled as a
 * scene would. Tests set PlayerInfo fields and PlayerPrefs keys first, then call click handlers
 * and read back texts, active flags, gold and saved prefs. Scene changes are checked through
 * SceneToLoad and the active scene name after one frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The menu scene's parts, built in code from the game's real classes.
public abstract class MenuTest : EngineTest
{
    /// <summary>
    /// The base constructor runs first, so these objects are created in a freshly reset engine.
    /// </summary>
    protected MenuTest()
    {
        new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
        // All four managers share one GameObject.
        var managers = new GameObject("Managers");
        managers.AddComponent<MenuSoundManager>();
        managers.AddComponent<LanguageManager>();
        managers.AddComponent<AnalyticsManager>();
        managers.AddComponent<MusicManager>();
    }

    // The weapon shop with its upgrade badges; each gun kind has three levels on offer.
    protected static WeaponInfoMenu Shop()
    {
        // The upgrade and bag menus are created before the shop, so they already exist when it is
        // built.
        Ui<UIWeaponUpgrade>();
        Ui<UIBagMenu>();
        var shop = Ui<WeaponInfoMenu>();
        // Six gun kinds, each with tiers 0 to 2, give eighteen weapon prefabs spread over the
        // shop's six lists, with names and buttons added in the same order.
        foreach (var (list, kind) in new[] { (shop.pistols, "Pistol"), (shop.rifles, "Assault"), (shop.shotguns, "Shotgun"), (shop.smgs, "SMG"), (shop.pulses, "Pulse"), (shop.launchers, "Launcher") })
        {
            shop.weaponNames.Add(kind);
            shop.weaponButtons.Add(new GameObject(kind + "Button"));
            for (int tier = 0; tier < 3; tier++)
            {
                var gun = Stage.Prefab("Prefabs/Wep_" + kind + "_" + tier, kind + tier);
                // Each prefab's weapon takes its stats from the Resources WeaponInfo of the same
                // kind and tier.
                gun.AddComponent<Weapon>().myStats.SetWeaponStats(Resources.Load<WeaponInfo>("Weapons/Wep_" + kind + "_" + tier).myStats);
                list.Add(gun);
            }
            // One sprite of each ammo kind per gun kind keeps these lists in step with weaponNames
            // and weaponButtons.
            shop.ammoInfoIcons.Add(new Sprite());
            shop.ammoIcon.Add(new Sprite());
        }
        shop.alreadyUp.AddComponent<UnityEngine.UI.Image>();
        return shop;
    }

    /// <summary>
    /// Names the GameObject after the type unless a name is given, and returns as T the component
    /// that Host.Wire hands back.
    /// </summary>
    protected static T Ui<T>(string name = null) where T : Component => Host.Wire(new GameObject(name ?? typeof(T).Name).AddComponent<T>());
}

public class MapTests : MenuTest
{
    [Fact]
    public void TheMapShowsAreasByProgressOpensStagesByProgressAndLevelZeroLoadsDirectly()
    {
        var map = Ui<MapController>();
        // The five areas start hidden, so the checks below see only the areas that SetUp turns on.
        for (int i = 0; i < 5; i++) { map.mapAreas.Add(Ui<MapArea>("Area" + i)); map.mapAreas[i].gameObject.SetActive(false); map.levelNames.Add(new Sprite()); }
        for (int i = 0; i < 11; i++) map.levelButtons.Add(Ui<LevelButton>("Stage" + (i + 1)));
        var stars = Ui<UIStarCount>();
        PlayerInfo.instance.currentLevel = 2;
        PlayerInfo.instance.currentStage = 4;
        PlayerPrefs.SetInt("Level_1_Stage_3_Goal_2", 1);
        map.SetUp();
        Host.Step(30);
        // With current level 2, areas 0 to 2 show and areas 3 and 4 stay hidden.
        Assert.Equal(new[] { true, true, true, false, false }, map.mapAreas.Select(a => a.gameObject.activeSelf));
        // The position marker sits on the area of the current level.
        Assert.True(map.mapAreas[2].positionIcon.gameObject.activeSelf);

        map.OnClickLevel(2);
        // In the current level, stages 1 to 4 are open, and the fifth button, index 4, shows its
        // lock.
        Assert.Equal(4, map.levelButtons.Count(b => b.open));
        Assert.True(map.levelButtons[4].lockIcon.activeSelf);
        // The single goal flag saved above gives a star count of 1.
        Assert.Equal("1", stars.count.text);
        map.OnClickLevel(1);
        // A level before the current one has every stage open.
        Assert.All(map.levelButtons, b => Assert.True(b.open));

        // Level 0 skips stage choice: SceneToLoad becomes its first stage and the loading scene
        // opens after one frame.
        map.OnClickLevel(0);
        Host.Step(1);
        Assert.Equal("Level_0_Stage_1", PlayerPrefs.GetString("SceneToLoad"));
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
    }
}

public class StageStartTests : MenuTest
{
    /// <summary>
    /// Builds a ready menu with two fixed resupply rows for all ammo and grenades, a per-gun ammo
    /// row prefab and four goal slots, and hides it until a stage is pressed.
    /// </summary>
    static UILevelReadyMenu ReadyMenu()
    {
        var ready = Ui<UILevelReadyMenu>();
        foreach (var type in new[] { UIResupplyItem.SupplyType.allAmmo, UIResupplyItem.SupplyType.grenade })
        {
            ready.resupplyItems.Add(Ui<UIResupplyItem>(type.ToString()));
            ready.resupplyItems.Last().supplyType = type;
        }
        ready.itemObject = Host.NewPrefab("GunSupply");
        Host.Wire(ready.itemObject.AddComponent<UIResupplyItem>()).supplyType = UIResupplyItem.SupplyType.ammo;
        for (int i = 0; i < 4; i++) ready.goalItems.Add(Ui<UIGoalItem>("Goal" + i));
        ready.menu.SetActive(false);
        return ready;
    }

    [Fact]
    public void NoLivesWarnsElseTheReadyMenuPricesTheResupplyShowsGoalsBuysAndContinues()
    {
        var map = Ui<MapController>();
        for (int i = 0; i < 2; i++) map.levelNames.Add(new Sprite());
        for (int i = 0; i < 4; i++)
        {
            int stage = i + 1;
            map.levelButtons.Add(Ui<LevelButton>("Stage" + stage));
            // stage is a fresh variable on each pass, so each listener keeps its own stage number.
            map.levelButtons[i].button.onClick.AddListener(() => map.OnClickStage(stage)); // as the scene wires it
        }
        // Clicking the button runs its onClick listeners, the same path a tap takes.
        void Press(int stage) => map.levelButtons[stage - 1].button.OnPointerClick(null);
        var ready = ReadyMenu();
        Shop();
        map.livesWarning.SetActive(false);
        PlayerInfo.instance.lives = 0;
        PlayerInfo.instance.currentLevel = 1;
        PlayerInfo.instance.currentStage = 3;
        map.OnClickLevel(1);
        // With current stage 3, stage 4 is locked, so pressing it does nothing, not even the lives
        // warning.
        Press(4); // locked
        Assert.False(map.livesWarning.activeSelf);
        Press(3);
        // With zero lives, an open stage shows the warning and the ready menu stays closed.
        Assert.True(map.livesWarning.activeSelf);
        Assert.False(ready.menu.activeSelf);

        PlayerInfo.instance.lives = 3;
        PlayerInfo.instance.inventory["Ammo_Pistol"] = 10;
        PlayerInfo.instance.grenades = 1;
        PlayerPrefs.SetInt("Level_1_Stage_3_Goal_1", 1);
        Press(3);
        Assert.True(ready.menu.activeSelf);
        // With one grenade held, the missing grenadeCount - 1 are priced; the 20 beside them goes
        // with the pistol ammo that rises from 10 to 30 after the buy.
        int grenadeCost = (PlayerInfo.instance.myBag.grenadeCount - 1) * ready.resupplyItems[1].grenadeCost;
        Assert.Equal(20 + grenadeCost, ready.totalPrice);
        // Only goal 1 is saved for this stage, so only the second star shows.
        Assert.Equal(new[] { false, true, false, false }, ready.goalItems.Select(g => g.star.activeSelf));

        // Adding the difference leaves gold exactly one short of the total, whatever it held
        // before.
        PlayerInfo.instance.AddGold(ready.totalPrice - 1 - PlayerInfo.instance.gold);
        ready.OnClickBuy();
        // One short, the buy is refused with the gold warning and no ammo is given.
        Assert.True(ready.goldWarnding.activeSelf);
        Assert.Equal(10, PlayerInfo.instance.inventory["Ammo_Pistol"]);
        PlayerInfo.instance.AddGold(1);
        ready.OnClickBuy();
        // With exactly enough gold, all of it is spent and the total falls to 0 because nothing is
        // left to buy.
        Assert.Equal(0, PlayerInfo.instance.gold);
        Assert.Equal(30, PlayerInfo.instance.inventory["Ammo_Pistol"]);
        Assert.Equal(PlayerInfo.instance.myBag.grenadeCount, PlayerInfo.instance.grenades);
        Assert.Equal(0, ready.totalPrice);

        ready.OnClickContinue();
        Host.Step(1);
        Assert.Contains("StartStage:3,1", AnalyticsManager.instance.events); // stage 3 of level 1
        Assert.Equal("Level_1_Stage_3", PlayerPrefs.GetString("SceneToLoad"));
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheLoadingSceneLoadsTheStageMakesItActiveAndUnloadsItself()
    {
        bool built = false;
        Host.RegisterScene("Level_1_Stage_3", () => { built = true; new GameObject("Stage"); });
        Host.RegisterScene("LoadingScene", () =>
        {
            var go = new GameObject("Loading");
            // The object is kept inactive while its fields are set, so the component's Awake and
            // OnEnable run only when go is activated, with the lists already filled.
            go.SetActive(false);
            var loading = Host.Wire(go.AddComponent<UILoading>());
            loading.isLoading = true;
            loading.loaadingImages.Add(new Sprite());
            loading.hintMessage.Add(new Sprite());
            go.SetActive(true);
        });
        PlayerPrefs.SetString("SceneToLoad", "Level_1_Stage_3");
        // Loading the loading scene runs its registered builder, and the loader then reads
        // SceneToLoad.
        SceneManager.LoadScene("LoadingScene");
        Host.Step(60);
        // After 60 frames the loader is still marked as loading.
        Assert.True(Object.FindObjectsOfType<UILoading>().Single().isLoading);
        // 250 more frames let it finish: the stage is built and active, the loading UI is gone,
        // and the music manager has the new scene name.
        Host.Step(250);
        Assert.True(built);
        Assert.Equal("Level_1_Stage_3", SceneManager.GetActiveScene().name);
        Assert.Empty(Object.FindObjectsOfType<UILoading>());
        Assert.Equal("Level_1_Stage_3", MusicManager.instance.currentSceneName);
        Assert.Empty(Host.errors);
    }
}

public class ShopAndSettingsTests : MenuTest
{
    [Fact]
    public void TheWeaponShopShowsAWeaponBuysItsUpgradeAndAmmoAndRefusesWhenShort()
    {
        var shop = Shop();
        Host.Step(1);
        // With no gold, the weapon buttons stay hidden while the bag icon shows.
        Assert.False(shop.weaponButtons[0].activeSelf);
        Assert.True(shop.bagIcon.activeSelf);
        PlayerInfo.instance.AddGold(1200);
        // CheckWeapons runs again after 1200 gold is added, which shows the first button and every
        // store icon.
        shop.CheckWeapons();
        Assert.True(shop.weaponButtons[0].activeSelf);
        Assert.All(shop.storeIcons, i => Assert.True(i.activeSelf));

        shop.OpenShop();
        Assert.Equal("1200", shop.coinText.text);
        shop.OnClickWeapon(0);
        // The first weapon costs 500 of the 1200 gold shown.
        Assert.Equal("500", shop.cost.text);
        Assert.Same(shop.notEquipped, shop.weaponEquip.sprite);
        shop.OnClickBuy();
        // 1200 - 500 = 700, Weapon_0_Level reads 0, and the next upgrade costs 1000.
        Assert.Equal(700, PlayerInfo.instance.gold);
        Assert.Equal(0, PlayerPrefs.GetInt("Weapon_0_Level"));
        Assert.Equal("1000", shop.cost.text);
        // 700 is short of 1000, so both gold and level stay unchanged.
        shop.OnClickBuy();
        Assert.Equal(700, PlayerInfo.instance.gold);
        Assert.Equal(0, PlayerPrefs.GetInt("Weapon_0_Level"));

        PlayerInfo.instance.AddGold(300);
        // 700 + 300 = 1000 pays exactly: gold falls to 0 and the level rises to 1.
        shop.OnClickBuy();
        Assert.Equal(0, PlayerInfo.instance.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("Weapon_0_Level"));

        // Toggling switches to the ammo panel, where a buy spends 30 gold and raises ammo from 30
        // to 60.
        shop.OnClickToggleShop();
        Assert.True(shop.ammoInfoPanel.activeSelf);
        Assert.Equal("Current Ammo: 30", shop.ammoCount.text);
        PlayerInfo.instance.AddGold(30);
        shop.OnClickBuy();
        Assert.Equal(0, PlayerInfo.instance.gold);
        Assert.Equal("Current Ammo: 60", shop.ammoCount.text);

        // A fresh stage starts with the tier-1 pistol and the 60 rounds.
        var s = Stage.Build(); // the next stage carries what was bought
        Host.Step(2);
        Assert.Equal("Wep_Pistol_1", s.player.weapons.Single().myStats.weaponID);
        Assert.Equal(60, s.player.weapons[0].currentAmmoCount);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SettingsAreShownSavedAndAppliedAndResetAndTheTestButtonsGive()
    {
        var settings = Ui<SettingsMenu>();
        // Two difficulty toggles and two health-bar toggles, indexed by the values the handlers
        // take.
        settings.diffToggles = new[] { Ui<UnityEngine.UI.Toggle>(), Ui<UnityEngine.UI.Toggle>() };
        settings.hbar = new[] { Ui<UnityEngine.UI.Toggle>(), Ui<UnityEngine.UI.Toggle>() };
        settings.ShowMenu();
        // The defaults are the second health-bar toggle on, sound at 1, right-hand controls and
        // high quality.
        Assert.True(settings.hbar[1].isOn);
        Assert.Equal(1, settings.soundFX.value);
        Assert.Equal("RIGHT", settings.controll.text);
        Assert.Equal("QUALITY: HIGH", settings.quality.text);

        settings.soundFX.value = 0.25f;
        settings.SetSoundFX();
        settings.gameMusic.value = 0.5f;
        settings.SetMusic();
        settings.OnToogleDifficulty(1);
        settings.OnToggleHealthBars(0);
        settings.OnClickToggleControll();
        // Each handler saves its value, and the controls and quality labels flip.
        settings.ToggleQuality();
        Assert.Equal("LEFT", settings.controll.text);
        Assert.Equal("QUALITY: LOW", settings.quality.text);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("SFX"));
        var sound = new GameObject("Unit").AddComponent<UnitSoundManager>();
        sound.PlayUnitSound(UnitSoundManager.UnitSoundType.weapon);
        // A unit sound created afterwards plays at the saved SFX level of 0.25.
        Assert.Equal(0.25f, sound.volume);
        settings.ShowMenu();
        // Reopening the menu reads the saved difficulty 1 and health-bar choice 0 back into the
        // toggles.
        Assert.True(settings.diffToggles[1].isOn && settings.hbar[0].isOn);

        var p = PlayerInfo.instance;
        settings.OnClickAddCoins();
        settings.OnClickAddDake();
        settings.AddPistolAmmo();
        settings.OnClickFBlife();
        settings.OnClickLevels();
        // The test buttons give 300 gold, 300 dake, 50 pistol ammo and one fbLife, and unlock up
        // to level 4 stage 11.
        Assert.Equal((300, 300, 50, 1, 4, 11), (p.gold, p.dake, p.inventory["Ammo_Pistol"], p.fbLife, p.currentLevel, p.currentStage));
        settings.OnClickIncreaseLevel();
        Assert.Equal(2, p.level);
        // Reaching level 2 swaps the starting pistol for the tier-1 launcher.
        Assert.True(p.inventory.ContainsKey("Wep_Launcher_1"));
        Assert.False(p.inventory.ContainsKey("Wep_Pistol_0"));
        // The launcher ammo is its maxAmmo times the bag's ammoMultiplier, rounded up.
        Assert.Equal(Mathf.CeilToInt(Resources.Load<WeaponInfo>("Weapons/Wep_Launcher_1").myStats.maxAmmo * p.myBag.ammoMultiplier), p.inventory["Ammo_Launcher"]);

        settings.Reset();
        // Reset asks the app to quit, sets the Reset flag in prefs, and returns difficulty and
        // sound to their defaults.
        Assert.True(Application.quitRequested);
        Assert.Equal(1, PlayerPrefs.GetInt("Reset"));
        Assert.Equal(0, PlayerPrefs.GetInt("Difficulty"));
        Assert.Equal(1, settings.soundFX.value);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AChosenLanguageIsSavedSelectedAndItsTextsShown()
    {
        var choice = Ui<UILanguageSettings>();
        foreach (var language in new[] { "English", "Spanish" })
        {
            choice.languages.Add(Ui<UILanguageName>(language));
            choice.languages.Last().language = language;
            choice.languages.Last().selectedColor = Color.white;
        }
        var setup = Ui<UILanguageSetup>();
        setup.textItems.Add(new UITextLanguageItem { text = Ui<UnityEngine.UI.Text>(), ID = "GoalNoHit" });
        // Selecting a language saves it, and after one frame the buttons are recoloured and the
        // text items are rewritten in that language.
        choice.languages[1].OnClickSelected();
        Host.Step(1);
        Assert.Equal("Spanish", PlayerPrefs.GetString("Language"));
        Assert.Equal(Color.white, choice.languages[1].buttonText.color);
        Assert.NotEqual(Color.white, choice.languages[0].buttonText.color);
        Assert.Equal("No recibas daño", setup.textItems[0].text.text);

        // The texts are a JSON object that maps each ID to its string.
        Host.RegisterPrefab("Languages/Pirate", new TextAsset("{\"GoalNoHit\": \"Arr\"}")); // texts come as a Resources text asset
        LanguageManager.instance.Load("Pirate");
        Assert.Equal("Arr", LanguageManager.instance.GetText("GoalNoHit"));
        // For a language with no asset, GetText returns the ID itself.
        LanguageManager.instance.Load("Klingon");
        Assert.Equal("GoalNoHit", LanguageManager.instance.GetText("GoalNoHit"));
    }

    [Fact]
    public void TheRatingPromptShowsOnceTheMoneyShowsAndFacebookIsNeverLoggedIn()
    {
        PlayerPrefs.SetInt("NeedRating", 1);
        var menu = Ui<MainMenuController>();
        menu.rateGame = Ui<UIRateGame>();
        menu.rateGame.menu.SetActive(false);
        menu.lifeIcons.Add(Ui<UILifeIcon>());
        var money = Ui<UIMoney>();
        var fb = Ui<FBholder>();
        PlayerInfo.instance.AddGold(12345);
        Host.Step(1);
        Assert.True(menu.rateGame.menu.activeSelf);
        // Gold is shown with a thousands separator.
        Assert.Equal("12,345", money.gold.text);
        menu.rateGame.OnClickRate();
        Assert.Contains(Application.openedURLs, u => u.Contains("details?id="));
        PlayerPrefs.SetInt("NeedRating", 1);
        // NeedRating is set again, yet a second Start keeps the prompt hidden, so it shows only
        // once.
        menu.Start();
        Assert.False(menu.rateGame.menu.activeSelf);

        fb.OnClickFacebook();
        // Without a login, the Facebook button records "not logged in" and the score query records
        // some error.
        Assert.Equal("not logged in", fb.lastError);
        fb.QueryScores();
        Assert.NotEmpty(fb.lastError);
        PlayerInfo.instance.lives = 0;
        Host.Step(1);
        // At zero lives, after one frame, the life icon's background is enabled.
        Assert.True(menu.lifeIcons[0].lifeBackGround.enabled);
        Assert.Empty(Host.errors);
    }
}
