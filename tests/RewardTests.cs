/*
 * Checks what pickups, stage ends and goals do to the HUD, PlayerInfo and the saved PlayerPrefs
 * keys. PickupTests spawns pickups through Drop and checks collection, the fly-to-HUD icons, the
 * counters and the pool return of an uncollected pickup. StageEndTests checks XP drops by enemy
 * difficulty, level-ups shown in the stage and on the end screen, the EndLevel save of gold,
 * progress, achievements and crate parts, and the end screen's stars and boxes. GoalTests follows
 * the four stage goals through kills, damage and death, and shows how goals saved earlier change
 * what counts on the end screen. Every test starts from Stage.Build and steps Host frames before
 * asserting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickupTests : EngineTest
{
    /// <summary>
    /// Copies the named prefab to height 0.5, sets id and amount, and then calls StartUp at its own
    /// position. id stays null unless given, as for coins.
    /// </summary>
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
        // 20 pistol rounds plus the 5-round ammo pickup make the 25 the ammo counter must show.
        PlayerInfo.instance.inventory["Ammo_Pistol"] = 20;
        // Totals are read first so the later asserts check the change rather than absolute values.
        int gold = PlayerInfo.instance.gold, dake = PlayerInfo.instance.dake, xp = PlayerInfo.instance.xp;
        var pickups = new[]
        {
            Drop<PickUpCoin>("Coin", 2f, 5), Drop<PickUpAmmo>("Ammo", 2f, 5, "Ammo_Pistol"), Drop<PickUpDake>("Dake", 2f, 3),
            Drop<PickUpHealthPack>("Pack", 2f, 1), Drop<PickUpToken>("Token", 2f, 1), Drop<PickUpXP>("XP", 2f, 7),
        };
        // The lost coin lies far left at -8. decay is set to 2 and StartUp is run again, and this
        // coin must end uncollected and inactive.
        var lost = Drop<PickUpCoin>("Lost", -8, 5);
        lost.decay = 2;
        lost.StartUp(lost.transform.position);
        // The near coin lies behind the start at -2.5 and is never walked to, so collecting it
        // during the idle frames shows attraction rather than contact.
        var near = Drop<PickUpCoin>("Near", -2.5f, 2);
        Host.Step(60);
        Assert.True(near.collected); // drawn to the player
        Hold(KeyCode.D, 30);
        Assert.All(pickups, p => Assert.True(p.collected));
        Assert.True(lost.canGroup.color.a < 1);
        Host.Step(120);
        Assert.Equal(gold, PlayerInfo.instance.gold); // coins reach the gold at the stage's end
        // 7 is the 5-coin pickup plus the 2-coin near one. The lost coin's 5 never counts.
        Assert.Equal("7", s.ui.coinCount.text);
        Assert.Equal(7, UISalvage.instance.coinsCollected);
        Assert.Equal("25", s.ui.ammoCount.text);
        Assert.Equal(dake + 3, PlayerInfo.instance.dake);
        Assert.Equal(1, s.player.healthPack);
        Assert.Equal(1, UISalvage.instance.tokensColleted);
        Assert.Equal(xp + 7, PlayerInfo.instance.xp);
        Assert.False(lost.collected);
        Assert.False(lost.gameObject.activeSelf);
        // FindObjectsOfType skips inactive objects, so no flying icon may still be active after
        // 120 frames.
        Assert.Empty(Object.FindObjectsOfType<UIMovementItem>());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void WithoutEffectsAPickupIsCreditedAtOnceInFull()
    {
        // Quality 1 is saved before the build. The coin counter must then read the full 5 after
        // two frames, with no flight delay.
        PlayerPrefs.SetInt("Quality", 1);
        var s = Stage.Build();
        Host.Step(1);
        Drop<PickUpCoin>("Coin", 0.3f, 5);
        Host.Step(2);
        Assert.Equal("5", s.ui.coinCount.text);
    }

    [Fact]
    public void EachFlyingIconStartsWhereItsOwnPickupWasCollected()
    {
        var s = Stage.Build();
        Host.Step(1);
        // The ammo pickup at 0.3 is collected in the first frame. The coin starts out of reach at
        // -8 and is only moved beside the player one frame later.
        var ammo = Drop<PickUpAmmo>("Ammo", 0.3f, 5, "Ammo_Pistol");
        var coin = Drop<PickUpCoin>("Coin", -8, 2);
        Host.Step(1);
        Assert.True(ammo.collected);
        coin.rigBody.position = new Vector2(-0.3f, 0.5f); // a second pickup within the icon's wait
        Host.Step(1);
        Assert.True(coin.collected);
        // Maps a world point into item-canvas local space by parenting a fresh RectTransform there
        // and letting GetPosition place it. The same mapping the icon uses is therefore read in
        // the same frame.
        Vector3 Placed(Vector3 world)
        {
            var probe = (RectTransform)new GameObject("Probe").transform;
            probe.SetParent(UIMovement.instance.itemCanvas);
            UIMovement.instance.GetPosition(probe, world);
            return probe.localPosition;
        }
        bool placedAtOwn = false;
        // Over ten frames, the Ammo_Pistol icon must at least once sit within 10% of the
        // own-to-other distance from the ammo's collection point. That fails if it started from
        // the coin's point at -0.3. `icon &&` relies on UnityEngine.Object's bool conversion to
        // skip a missing icon.
        for (int i = 0; i < 10; i++)
        {
            Host.Step(1); // the camera follows the player: where a point shows is read in the same frame
            Vector3 own = Placed(new Vector3(0.3f, 0.5f, 0)), other = Placed(new Vector3(-0.3f, 0.5f, 0));
            var icon = Object.FindObjectsOfType<UIMovementItem>().FirstOrDefault(m => m.id == "Ammo_Pistol");
            placedAtOwn |= icon && Vector3.Distance(icon.transform.localPosition, own) < Vector3.Distance(own, other) * 0.1f;
        }
        Assert.True(placedAtOwn);
    }
}

public class StageEndTests : EngineTest
{
    /// <summary>
    /// Sums amounts over all active XP pickups, so one drop split into several pickups still adds
    /// up.
    /// </summary>
    static int XPDropped() => Object.FindObjectsOfType<PickUpXP>().Sum(p => p.amount);

    [Fact]
    public void XPDropsScaleWithTheEnemysDifficulty()
    {
        Stage.Build();
        Host.Step(1);
        // Each pair is a difficulty and the XP expected from a base of 10: 0 drops nothing, and 1
        // to 4 drop 6, 10, 15 and 30.
        foreach (var (difficulty, amount) in new[] { (0, 0), (1, 6), (2, 10), (3, 15), (4, 30) })
        {
            XPManager.instance.AddXPItem(10, difficulty, Vector3.zero);
            Assert.Equal(amount, XPDropped());
            // Pickups go back to the pool so the next sum starts from zero.
            foreach (var p in Object.FindObjectsOfType<PickUpXP>()) ObjectPool.instance.ReturnAnObject(p.gameObject);
        }
    }

    [Fact]
    public void LevellingUpShowsTheMessageInTheStageAndThePanelOnTheEndScreen()
    {
        var s = Stage.Build();
        var end = s.EndScreen();
        Host.Step(1);
        // 150 XP from the start reaches level 2, and 30 frames later the in-stage level-up text is
        // fully visible.
        PlayerInfo.instance.AddXP(150);
        Assert.Equal(2, PlayerInfo.instance.level);
        Host.Step(30);
        Assert.Equal(1, s.ui.LevelUpText.group.alpha);

        // The end screen still starts at 0/100. Its level-up panel shows level 2 and keeps the
        // game paused until OK; only after that are +150 and the next button shown.
        end.SetUp(0, true);
        Assert.Equal("0/100", end.xpAmount.text);
        end.ShowMenu(true);
        Host.Step(250);
        Assert.True(UILevelUpPanel.instance.panel.activeSelf);
        Assert.Equal("2", UILevelUpPanel.instance.level.text);
        Assert.True(GameManager.instance.paused);
        UILevelUpPanel.instance.OnClickOk();
        Host.Step(200);
        Assert.False(GameManager.instance.paused);
        Assert.Equal("+150", end.xpGained.text);
        Assert.True(end.nextButyton.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ALevelUpToTheCapOnTheEndScreenShowsMaxAndGoesOn()
    {
        var s = Stage.Build();
        Host.Step(1);
        var info = PlayerInfo.instance;
        // The player is put at the threshold of the level below the cap, then given enough XP to
        // pass the cap's threshold by 10.
        info.level = info.levelCap - 1;
        info.xp = info.levels[info.level].amountNeeded;
        var end = s.EndScreen();
        info.AddXP(info.levels[info.levelCap].amountNeeded - info.xp + 10);
        Assert.Equal(info.levelCap, info.level);
        end.SetUp(0, true);
        end.ShowMenu(true);
        Host.Step(250);
        UILevelUpPanel.instance.OnClickOk();
        Host.Step(200);
        // At the cap the xp text reads MAX rather than a fraction.
        Assert.Equal("MAX", end.xpAmount.text);
        Assert.True(end.nextButyton.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheStageEndSavesProgressAndRewardsThenTheEndScreenStarsGoalsAndOpensTheirCrates()
    {
        PlayerPrefs.SetInt("Tutorial_Shotgun", 1);
        var s = Stage.Build();
        var end = s.EndScreen();
        Host.Step(2);
        // The 12 coins picked up in the stage reach gold only through EndLevel. The same 12 are
        // written to the gold achievement and leaderboard keys.
        s.player.AddCoin(12);
        int gold = PlayerInfo.instance.gold;
        s.ui.EndLevel();
        Assert.Equal(gold + 12, PlayerInfo.instance.gold);
        Assert.Equal(12, PlayerPrefs.GetInt("Achievement_Gold"));
        Assert.Equal(12, PlayerPrefs.GetInt("Leaderboard_gold"));
        Assert.Equal(1, PlayerInfo.instance.currentLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_Missions"));
        Assert.Equal(1, PlayerPrefs.GetInt("Leaderboard_missions"));
        Assert.Contains(AnalyticsManager.instance.events, e => e.StartsWith("CompleteStage"));
        // Goal 0 (complete level) is saved as won and goal 3 (kill all) is not. Three goals count
        // as completed, which fills the third crate box.
        Assert.Equal(1, PlayerPrefs.GetInt("Level_0_Stage_1_Goal_0"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level_0_Stage_1_Goal_3"));
        Assert.Equal(3, end.goalsCompleted);
        Assert.NotEmpty(end.tokensEarnedBox3);
        // parts sums the inventory over every token id. It must already equal the earned tokens of
        // all three boxes, so EndLevel credits all crate contents before any box is opened.
        int parts = end.tokens.Sum(t => PlayerInfo.instance.inventory.TryGetValue(t.id, out int n) ? n : 0);
        Assert.Equal(end.tokensEarned.Values.Sum() + end.tokensEarnedBox2.Values.Sum() + end.tokensEarnedBox3.Values.Sum(), parts);

        Host.Step(200);
        Assert.True(s.ui.canvasEnd.activeSelf);
        Assert.True(end.goalItems[0].star.activeSelf);
        Assert.False(end.goalItems[3].star.activeSelf);
        // Each of the three boxes must be openable when clicked, with 120 frames between clicks.
        for (int box = 0; box < 3; box++)
        {
            Assert.True(end.canOpenBox);
            end.OnClickBox();
            Host.Step(120);
        }
        // The shown salvage items add up to the parts that EndLevel credited.
        Assert.Equal(parts, end.items.Sum(i => i.GetComponent<UISalvageItem>().amt));
        Assert.True(end.nextButyton.activeSelf);
        s.ui.OnClickNext();
        Host.Step(1);
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ProgressOnlyMovesForwardAndTheRatingAndStarterFlagsRiseAtTheirStages()
    {
        var s = Stage.Build();
        s.EndScreen();
        Host.Step(2);
        // Saved progress (level 2, stage 3) is set ahead of the finished stage (level 1, stage
        // 11). EndLevel must leave it unchanged. levelInfo is instantiated first so the edits
        // apply to a copy.
        PlayerInfo.instance.currentLevel = 2;
        PlayerInfo.instance.currentStage = 3;
        GameManager.instance.levelInfo = Object.Instantiate(GameManager.instance.levelInfo);
        GameManager.instance.levelInfo.level = 1; GameManager.instance.levelInfo.stage = 11;
        s.ui.EndLevel();
        Assert.Equal(2, PlayerInfo.instance.currentLevel);
        Assert.Equal(3, PlayerInfo.instance.currentStage);
        // Finishing level 1 stage 11 raises NeedRating but not NeedStarter.
        Assert.Equal(1, PlayerPrefs.GetInt("NeedRating"));
        Assert.Equal(0, PlayerPrefs.GetInt("NeedStarter"));
    }
}

public class GoalTests : EngineTest
{
    [Fact]
    public void GoalsAreWonAndLostDuringTheStageWithTheKillCounterAndPopupsAndSaved()
    {
        var s = Stage.Build();
        s.EndScreen();
        var zombie = Stage.Enemy<DestructibleAICharacterBarf>(20);
        Host.Step(2);
        var goals = GoalManager.instance.goals;
        // Goal indices used below: 0 completeLevel, 1 noLivesLost, 2 noDamageTaken, 3 killAll.
        Assert.Equal(new[] { Goal.GoalType.completeLevel, Goal.GoalType.noLivesLost, Goal.GoalType.noDamageTaken, Goal.GoalType.killAll }, goals.Select(g => g.goalType));
        // The stage's only enemy makes the kill target 1.
        Assert.Equal("0/1", UIGoalKillCount.instance.number.text);

        // One kill completes killAll at once and shows its localized text in the popup.
        zombie.TakeDamage(100);
        Assert.Equal("1/1", UIGoalKillCount.instance.number.text);
        Assert.True(goals[3].complete);
        Assert.Equal(LanguageManager.instance.GetText("GoalKillAll"), UIGoalAchievmentPopUp.instance.achtText.text);

        Host.Step(200);
        // One point of damage fails noDamageTaken and shows the fail star.
        s.player.TakeDamage(1, false);
        Assert.True(goals[2].failed);
        Assert.True(UIGoalAchievmentPopUp.instance.failStar.activeSelf);
        Assert.Equal(LanguageManager.instance.GetText("GoalNoHit"), UIGoalAchievmentPopUp.instance.achtText.text);
        // A lethal hit costs a life and fails noLivesLost.
        s.player.TakeDamage(10000, false);
        Assert.True(goals[1].failed);
        Host.Step(150);

        s.ui.EndLevel();
        Assert.True(goals[0].complete);
        // Failed goals stay incomplete at EndLevel, and the saved flags read true, false, false,
        // true.
        Assert.False(goals[1].complete || goals[2].complete);
        Assert.Equal(new[] { true, false, false, true }, Enumerable.Range(0, 4).Select(i => PlayerInfo.instance.GoalComplete("Level_0_Stage_1", i)));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AGoalAwardedBeforeIsNotEarnedAgainAndOnlyTheCompleteOneCountsForCrates()
    {
        // Goals 0 and 1 are saved as won before the build. After GoalComplete neither counts as
        // earned this time, while untouched noDamageTaken does.
        PlayerPrefs.SetInt("Level_0_Stage_1_Goal_0", 1);
        PlayerPrefs.SetInt("Level_0_Stage_1_Goal_1", 1);
        var s = Stage.Build();
        var end = s.EndScreen();
        Host.Step(2);
        GoalManager.instance.GoalComplete();
        Assert.All(GoalManager.instance.goals.Take(2), g => Assert.False(g.EarnedThisTime()));
        Assert.True(GoalManager.instance.goals[2].EarnedThisTime());
        end.SetUpGoals();
        Assert.Equal(2, end.goalsCompleted); // the old complete goal and the new no-damage one
        Assert.Single(end.itemsToAnimate);
        Assert.True(end.goalItems[1].star.activeSelf);
    }
}
