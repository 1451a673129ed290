using UnityEngine;
using Xunit;

public class StageTests : EngineTest
{
    [Fact]
    public void ThePlayerRunsJumpsLandsAndJumpsAgainThroughTheButton()
    {
        var s = Stage.Build();
        // 30 frames let the player settle before x is measured.
        Host.Step(30);
        float x = s.player.transform.position.x;
        // Holding D for 20 frames must move over one unit right and face right.
        Input.SetKey(KeyCode.D, true);
        Host.Step(20);
        Assert.True(s.player.transform.position.x > x + 1);
        Assert.False(s.player.lookingLeft);
        // The jump button lifts the player above 0.8, and canJump stays false until the 150-frame
        // wait has landed the player back near 0.5.
        s.ui.OnClickJump();
        Host.Step(10);
        Assert.True(s.player.transform.position.y > 0.8f);
        Assert.False(s.ui.canJump);
        Host.Step(150);
        Assert.InRange(s.player.transform.position.y, 0.45f, 0.55f);
        Assert.True(s.ui.canJump);
        // With canJump back, the button jumps again.
        s.ui.OnClickJump();
        Host.Step(10);
        Assert.True(s.player.transform.position.y > 0.8f);

        Input.ReleaseAll();
        Host.Step(150);
        // V also jumps, and here no movement key is held after landing.
        Input.SetKey(KeyCode.V, true); // standing still
        Host.Step(10);
        Assert.True(s.player.transform.position.y > 0.8f);

        // A jump during a knife swing, which pins the body vertically, still leaves the ground.
        Input.ReleaseAll();
        Host.Step(150);
        // One frame of K starts the swing just before V is pressed.
        Hold(KeyCode.K, 1);
        Input.SetKey(KeyCode.V, true);
        Host.Step(10);
        Assert.True(s.player.transform.position.y > 0.8f);
        Assert.Empty(Host.errors);
    }
}

public class HudAndCheckpointTests : EngineTest
{
    [Fact]
    public void TheHudShowsHealthAmmoGrenadesPacksAndControlsAndItsButtonsAct()
    {
        // ControlType 1 is saved before the build, so the left control set shows and the right one
        // is hidden.
        PlayerPrefs.SetInt("ControlType", 1);
        var s = Stage.Build();
        var dummy = Stage.Dummy(4);
        Host.Step(2);
        Assert.False(s.ui.rightCont.activeSelf);
        Assert.True(s.ui.leftCont.activeSelf);
        Assert.Equal("30", s.ui.ammoCount.text);
        Assert.Equal("/" + s.player.myBag.grenadeCount, s.ui.grenadeTotal.text);
        Assert.Equal("Bootcamp", s.ui.levelstage.text);
        // invTimer is cleared so the next hit counts.
        s.player.invTimer = 0;

        // A hit of 70% leaves 30% health, which must pick the third head sprite and a bar below
        // the midpoint of min and max.
        s.player.TakeDamage(0.7f * s.player.myStats.maxHealth, false);
        Assert.Same(s.ui.healthHeads[2], s.ui.healthHead.sprite);
        Assert.True(s.ui.healthBar.fillAmount < (s.ui.max + s.ui.min) / 2);

        // One pack lights only the first pack icon.
        s.player.AddHealthPack(1);
        Assert.True(s.ui.healthPacks[0].activeSelf);
        Assert.False(s.ui.healthPacks[1].activeSelf);

        // The shoot button spends one round, 30 to 29. Five frames of the right button move the
        // player past x = 0.1.
        s.ui.OnHoldShoot();
        Assert.Equal("29", s.ui.ammoCount.text);
        for (int i = 0; i < 5; i++) { s.ui.OnHoldRight(); Host.Step(1); }
        Assert.True(s.player.transform.position.x > 0.1f);

        // A touch at three quarters of the screen width dragging 10 pixels left turns the player
        // left and leaves canMelee false.
        Input.touches.Add(new Touch { position = new Vector2(Screen.width * 0.75f, 100), deltaPosition = new Vector2(-10, 0) });
        Host.Step(1);
        Input.ReleaseAll();
        Assert.True(s.player.lookingLeft);
        Assert.False(s.player.canMelee);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ACheckpointSavesDeathContinuesThereAndAHealthPackHeals()
    {
        var s = Stage.Build();
        Host.Step(2);
        Hold(KeyCode.D, 30);
        Host.Step(5);
        var spot = s.player.transform.position;
        // The checkpoint is reached after walking, with the spot recorded just before.
        s.ui.ReachedCheckPoint();
        Host.Step(1);
        Assert.Equal(1, s.ui.checkpoint.group.alpha);
        // One frame of R refills pistol ammo from 3 to 30 and health from 10 to max.
        PlayerInfo.instance.inventory["Ammo_Pistol"] = 3;
        s.player.myStats.health = 10;
        Hold(KeyCode.R, 1);
        Assert.Equal(30, PlayerInfo.instance.inventory["Ammo_Pistol"]);
        Assert.Equal(s.player.myStats.maxHealth, s.player.myStats.health);

        Hold(KeyCode.D, 10);
        // With invTimer cleared, a lethal hit kills the player and saves one life fewer under
        // Lives.
        s.player.invTimer = 0;
        int lives = PlayerInfo.instance.lives;
        s.player.TakeDamage(10000, false);
        Assert.True(s.player.isDead);
        Assert.Equal(lives - 1, PlayerPrefs.GetInt("Lives"));
        // 120 frames later the player is back at full health, matching saved currentHealth, with x
        // beyond the recorded spot.
        Host.Step(120);
        Assert.False(s.player.isDead);
        Assert.Equal(s.player.myStats.maxHealth, s.player.myStats.health);
        Assert.Equal(s.player.myStats.health, PlayerInfo.instance.currentHealth);
        Assert.True(s.player.transform.position.x > spot.x);
        // A 50-point hit right after coming back leaves health at max.
        s.player.TakeDamage(50, false);
        Assert.Equal(s.player.myStats.maxHealth, s.player.myStats.health);

        // After 200 frames a 50-point hit is taken; one pack is then added and used, restoring max
        // and leaving no packs.
        Host.Step(200);
        s.player.TakeDamage(50, false);
        s.player.AddHealthPack(1);
        s.player.TakeHealthPack();
        Assert.Equal(s.player.myStats.maxHealth, s.player.myStats.health);
        Assert.Equal(s.player.myStats.health, PlayerInfo.instance.currentHealth);
        Assert.Equal(0, s.player.healthPack);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ADeathSpendsARegularLifeFirstThenTheFacebookLifeAndNoneBelowZero()
    {
        var s = Stage.Build();
        Host.Step(2);
        PlayerInfo.instance.lives = 1;
        PlayerInfo.instance.fbLife = 1;
        // Each row is lives and fbLife after one more death: the regular life goes first, then
        // fbLife, and a third death leaves both at 0.
        foreach (var (lives, fbLife) in new[] { (0, 1), (0, 0), (0, 0) })
        {
            s.player.invTimer = 0;
            s.player.TakeDamage(10000, false);
            Assert.Equal((lives, fbLife), (PlayerInfo.instance.lives, PlayerInfo.instance.fbLife));
            // 120 frames pass before the next death, with invTimer cleared each time.
            Host.Step(120);
        }
    }

    [Fact]
    public void PauseStopsEverythingAndResumes()
    {
        var s = Stage.Build();
        var zombie = Stage.Enemy<DestructibleAICharacterBarf>(5);
        // pauseMenu gets a plain object so the pause can show it.
        GameManager.instance.pauseMenu = new GameObject("PauseMenu");
        Host.Step(10);
        // V jumps, and three frames later Escape pauses mid-rise.
        Input.SetKey(KeyCode.V, true);
        Host.Step(3);
        Input.SetKey(KeyCode.Escape, true); // mid-jump
        Host.Step(1);
        Input.ReleaseAll();
        Assert.True(GameManager.instance.paused);
        Assert.True(GameManager.instance.pauseMenu.activeSelf);
        var at = zombie.transform.position;
        float y = s.player.transform.position.y;
        Host.Step(30);
        // The zombie must not move at all over 30 paused frames.
        Assert.Equal(at, zombie.transform.position);
        // Escape again resumes. The player must rise 0.2 more within two frames, so the jump's
        // upward motion outlasts the pause.
        Hold(KeyCode.Escape, 1);
        Host.Step(2);
        Assert.True(s.player.transform.position.y > y + 0.2f); // still rising
        Host.Step(30);
        Assert.False(GameManager.instance.paused);
        // Unpaused, the zombie that started at 5 moves left.
        Assert.True(zombie.transform.position.x < at.x);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheTutorialShowsACheckpointsMessageStartsAndOpensTheControllerPanel()
    {
        var s = Stage.Build();
        // The tutorial gets three fades, one image and one inactive board.
        var tutorial = Host.Wire(new GameObject("Tutorial").AddComponent<TutorialManager>());
        tutorial.message = Stage.Fade("message");
        tutorial.bg = Stage.Fade("bg");
        tutorial.playerUI = Stage.Fade("playerUI");
        tutorial.tutorialImages.Add(new Sprite());
        tutorial.tutorialBoard.Add(new GameObject("Board"));
        tutorial.tutorialBoard[0].SetActive(false);
        Host.Step(2);
        // Reaching a checkpoint must fade the message fully in with the first image. freeze is set
        // here by hand.
        tutorial.ReachedCheckPoint();
        s.player.freeze = true;
        Host.Step(30);
        Assert.Equal(1, tutorial.message.group.alpha);
        Assert.Same(tutorial.tutorialImages[0], tutorial.tutorialImage.sprite);

        // A joystick name makes the start click show the controller controls with BACK, besides
        // fading the message, showing the board and unfreezing the player.
        Input.joystickNames = new[] { "Pad" };
        tutorial.OnClickStart();
        Host.Step(30);
        Assert.Equal(0, tutorial.message.group.alpha);
        Assert.True(tutorial.tutorialBoard[0].activeSelf);
        Assert.False(s.player.freeze);
        Assert.True(tutorial.controllerControlls.activeSelf);
        Assert.Equal("BACK", tutorial.controllerText.text);
        Assert.Empty(Host.errors);
    }
}
