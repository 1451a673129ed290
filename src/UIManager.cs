/*
 * The in-game HUD for a level. It forwards touch and button input to playerController, shows ammo,
 * grenade, coin, health and weapon state, and credits items that reach their icons to the player
 * or to other singletons. It also shows checkpoint and level-up messages and runs the end-of-level
 * flow: it records progress, sets preference flags and opens the end canvas. Other scripts reach
 * it through the static instance. The canJump, gameOver and hasKey flags hold state shared between
 * calls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Facebook.Unity;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so whichever UIManager awoke last is the one other scripts reach.
    /// </summary>
    public static UIManager instance;
    public DestructablePlayerCharacter playerController;
    public Image healthBar;
    public Image healthHead;
    public Image weaponIcon;
    public Text coinCount;
    public Text ammoCount;
    public Text grenadeCount;
    public Text ammoTotal;
    public Text grenadeTotal;
    public List<Sprite> healthSprites = new List<Sprite>();
    public List<Sprite> healthHeads = new List<Sprite>();
    public List<GameObject> healthPacks = new List<GameObject>();
    public GameObject coinIcon;
    public GameObject ammoIcon;
    public GameObject grenadeIcon;
    public GameObject xpIcon;
    public GameObject tokenIcon;
    public GameObject keyIcon;
    public CanvasFade checkpoint;
    public CanvasFade myFade;
    public CanvasFade LevelUpText;
    public ParticleSystem LevelUpStarts;
    public GameObject canvasEnd;
    public List<GameObject> endButtons = new List<GameObject>();
    public bool gameOver;
    public GameObject mainMenuWarning;
    public GameObject noDamageWarning;
    public GameObject damageWarning;
    public Color healthColorStart;
    public Color healthColorMid;
    public Color healthColorEnd;
    public ScalePulse scalePulse;
    public bool damaged;
    /// <summary>
    /// min and max bound the health bar fill, and SetHealth maps percent linearly between them.
    /// With these defaults, 0 gives 0.065, 0.5 gives 0.766 * 0.5 + 0.065 = 0.448, and 1 gives
    /// 0.831.
    /// </summary>
    public float min = 0.065f;
    public float max = 0.831f;
    public bool canJump = true;

    public Text levelstage;

    public Text weaponLevelText;

    public GameObject rightCont, leftCont;

    public bool hasKey = false;



    void Awake()
    {
        // Awake runs before Start on objects loaded together, so the instance is available to
        // their Start methods.
        instance = this;
    }
    void Start()
    {
        damaged = false;

        SetControllStyle();
        // Reads GameManager.instance here, so GameManager must already have its levelInfo when
        // this Start runs.
        SetUpPauseText();
    }

    /// <summary>
    /// A ControlType of 0, or no saved value, shows the right-hand layout. Any other value shows
    /// the left-hand one.
    /// </summary>
    public void SetControllStyle()
    {


        if (PlayerPrefs.GetInt("ControlType", 0) == 0)
        {
            rightCont.SetActive(true);

            leftCont.SetActive(false);
        }
        else
        {
            rightCont.SetActive(false);

            leftCont.SetActive(true);
        }
    }

    void SetUpPauseText()
    {
        // Level 0 shows no stage suffix. A level outside 0 to 4 leaves the text as it was.
        switch (GameManager.instance.levelInfo.level)
        {
            case 0:
                levelstage.text = "Bootcamp";
                break;
            case 1:
                levelstage.text = "DEAD FOREST : " + GameManager.instance.levelInfo.stage.ToString();
                break;
            case 2:
                levelstage.text = "SWAMP : " + GameManager.instance.levelInfo.stage.ToString();
                break;
            case 3:
                levelstage.text = "SEWER : " + GameManager.instance.levelInfo.stage.ToString();
                break;
            case 4:
                levelstage.text = "CEMETERY : " + GameManager.instance.levelInfo.stage.ToString();
                break;
        }
    }


    public void OnHoldLeft()
    {
        playerController.MoveLeft();
    }

    public void OnHoldRight()
    {
        playerController.MoveRight();
    }

    public void OnStopHoldLeft()
    {

    }

    public void OnStopHoldRight()
    {

    }

    public void OnClickGrenade()
    {
        playerController.ThrowGrenade();
    }

    public void OnHoldShoot()
    {
        playerController.Attack();
    }

    public void OnClickJump()
    {



        // Blocks repeated jumps until the player lands, which calls CanJump.
        if (canJump == false)
        {
            return;
        }
        playerController.Jumped();
        // Cleared after the jump call, so taps that come before CanJump do nothing.
        canJump = false;

    }

    /// <summary>
    /// Sets canJump back to true so the next OnClickJump can jump again.
    /// </summary>
    public void CanJump()
    {
        canJump = true;
    }

    public void OnClickChangeWeapon()
    {
        playerController.SwitchWeapon();
    }

    public void OnClickAttack()
    {
        playerController.Attack();
    }


    /// <summary>
    /// lev is shown as given, so the caller formats the weapon level text.
    /// </summary>
    public void SetWeaponIcon(Sprite icon, string lev)
    {
        weaponIcon.sprite = icon;
        weaponLevelText.text = lev;
    }

    public void Update()
    {

        // Each touch is checked separately, so several swiping touches can turn the player and
        // melee more than once in one frame.
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {

                // deltaPosition is the touch's movement in pixels since the last frame. A swipe
                // must move more than 4 pixels sideways, and only on the right half of the screen.
                // For example, on a 1080-wide screen a touch at x 700 moving +6 turns right and
                // attacks, while one at x 400 is ignored.
                if (Input.GetTouch(i).deltaPosition.x > 4)
                {
                    if (Input.GetTouch(i).position.x > (Screen.width * .5f))
                    {
                        playerController.TurnRight();
                        playerController.MeleeAttack();
                    }
                }
                else if (Input.GetTouch(i).deltaPosition.x < -4)
                {

                    if (Input.GetTouch(i).position.x > (Screen.width * .5f))
                    {
                        playerController.TurnLeft();
                        playerController.MeleeAttack();
                    }
                }
            }


        }
    }

    /// <summary>
    /// The ammo icon pulses only when the count is zero and hasOther is true. Every other case
    /// stops the pulse. The text is always updated.
    /// </summary>
    public void SetAmmoCount(int amt, bool hasOther = false)
    {
        if (amt == 0)
        {
            if (hasOther == true)
            {
                scalePulse.canScale = true;
            }
            else
            {
                scalePulse.canScale = false;
            }
        }
        else
        {
            scalePulse.canScale = false;
        }
        ammoCount.text = amt.ToString();
    }

    public void SetGrenadeCount(int amt)
    {
        grenadeCount.text = amt.ToString();
    }

    public void SetCoinAmount(int amt)
    {
        coinCount.text = amt.ToString();
    }

    public void SetAmmoTotal(int amt)
    {
        ammoTotal.text = "/" + amt.ToString();
    }

    public void SetGrenadeTotal(int amt)
    {
        grenadeTotal.text = "/" + amt.ToString();
    }

    public void SetHealth(float percent)
    {
        // Only negative values are clamped. Vector3.Lerp clamps its own t, so above 1 the color
        // stays at healthColorStart while the fill still grows past max.
        percent = Mathf.Max(percent, 0);
        // Exactly 0.66 gets the middle head, and exactly 0.35 gets the last.
        if (percent > .66f)
        {
            healthHead.sprite = healthHeads[0];
        }
        else if (percent > .35f)
        {
            healthHead.sprite = healthHeads[1];
        }
        else
        {
            healthHead.sprite = healthHeads[2];
        }

        // Above half health the color blends from mid toward start; below it, from end toward mid.
        // For example, 0.75 gives t = 0.5, halfway between mid and start. Building a new Color
        // from r, g and b sets alpha to 1.
        if (percent > .5f)
        {
            var endColor = Vector3.Lerp(new Vector3(healthColorMid.r, healthColorMid.g, healthColorMid.b), new Vector3(healthColorStart.r, healthColorStart.g, healthColorStart.b), (percent - .5f) / .5f);
            healthBar.color = new Color(endColor.x, endColor.y, endColor.z);
        }
        else
        {
            var endColor = Vector3.Lerp(new Vector3(healthColorEnd.r, healthColorEnd.g, healthColorEnd.b), new Vector3(healthColorMid.r, healthColorMid.g, healthColorMid.b), percent / .5f);
            healthBar.color = new Color(endColor.x, endColor.y, endColor.z);
        }

        healthBar.fillAmount = (max - min) * percent + min;
    }

    /// <summary>
    /// All packs are hidden first, then the first number of them are shown. number must not be
    /// larger than healthPacks.Count, or the indexing throws.
    /// </summary>
    public void SetHealthPacks(int number)
    {
        foreach (GameObject healthPack in healthPacks)
        {
            healthPack.SetActive(false);
        }

        for (int i = 0; i < number; ++i)
        {
            healthPacks[i].SetActive(true);
        }
    }

    /// <summary>
    /// The GameObject overloads read the amount, and for ammo the id, from the item's
    /// UIMovementItem and then hand it back to ObjectPool. The int overloads take the values
    /// directly and return nothing to the pool.
    /// </summary>
    public void KeyArrived(GameObject key)
    {
        keyIcon.SetActive(true);
        hasKey = true;
        keyIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        ObjectPool.instance.ReturnAnObject(key);
    }


    public void KeyArrived(int amt)
    {
        keyIcon.SetActive(true);
        hasKey = true;
        keyIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
       
    }


    public void CoinArrived(GameObject coin)
    {
        coinIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        // Reads count before the object goes back to the pool.
        playerController.AddCoin(coin.GetComponent<UIMovementItem>().count);
        ObjectPool.instance.ReturnAnObject(coin);
    }

    public void CoinArrived(int coin)
    {
        coinIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        playerController.AddCoin(coin);
       
    }

    public void TokenArrived(GameObject coin)
    {
        tokenIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        UISalvage.instance.AddTokens(coin.GetComponent<UIMovementItem>().count);
        ObjectPool.instance.ReturnAnObject(coin);
    }

    public void TokenArrived(int coin)
    {
        tokenIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        UISalvage.instance.AddTokens(coin);
       
    }

    public void AmmoArrived(GameObject ammo)
    {
        ammoIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        playerController.AddAmmo(ammo.GetComponent<UIMovementItem>().id, ammo.GetComponent<UIMovementItem>().count);
        ObjectPool.instance.ReturnAnObject(ammo);
    }

    public void AmmoArrived(int ammo, string id)
    {
        ammoIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        playerController.AddAmmo(id, ammo);
      
    }

    public void GrenadeArrived(GameObject ammo)
    {
        grenadeIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        playerController.AddGrenade(ammo.GetComponent<UIMovementItem>().count);
        ObjectPool.instance.ReturnAnObject(ammo);
    }

    public void GrenadeArrived(int ammo)
    {
        grenadeIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        playerController.AddGrenade(ammo);
        
    }

    public void HealthArrived(GameObject ammo)
    {
        grenadeIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        playerController.AddHealthPack(ammo.GetComponent<UIMovementItem>().count);
        ObjectPool.instance.ReturnAnObject(ammo);
    }

    public void XPArrived(GameObject xp)
    {
        xpIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        PlayerInfo.instance.AddXP(xp.GetComponent<UIMovementItem>().count);
        ObjectPool.instance.ReturnAnObject(xp);
    }

    public void XPArrived(int xp)
    {
        xpIcon.PunchScale(new Vector3(1.2f, 1.2f, 1.2f), 1, 0);
        PlayerInfo.instance.AddXP(xp);
        
    }

    /// <summary>
    /// Saves the player's state at the checkpoint first, then shows the checkpoint message for 3
    /// seconds.
    /// </summary>
    public void ReachedCheckPoint()
    {
        playerController.SaveAtCheckpoint();
        StartCoroutine(DoCheckPointMessage());
    }

    IEnumerator DoCheckPointMessage()
    {
        checkpoint.FadeIn();
        yield return new WaitForSeconds(3);
        checkpoint.FadeOut();
    }

    /// <summary>
    /// Public coroutine: a caller must run it with StartCoroutine, since calling it directly runs
    /// none of its body.
    /// </summary>
    public IEnumerator DoLevelUpMessage()
    {       
        LevelUpStarts.Play();
        LevelUpText.FadeIn();
        yield return new WaitForSeconds(3);
        LevelUpText.FadeOut();
    }

    public void EndLevel()
    {
        // Finishing level 1, stage 11 sets NeedRating.
        if (GameManager.instance.levelInfo.level == 1 && GameManager.instance.levelInfo.stage == 11)
        {
            PlayerPrefs.SetInt("NeedRating", 1);
        }

        // Each starter flag is set once only, the first time its stage is finished. Both share
        // NeedStarter.
        if (PlayerPrefs.GetInt("NeedStarter1", 0) == 0)
        {
            if (GameManager.instance.levelInfo.level == 2 && GameManager.instance.levelInfo.stage == 2)
            {
                PlayerPrefs.SetInt("NeedStarter1", 1);
                PlayerPrefs.SetInt("NeedStarter", 1);
            }
        }

        if (PlayerPrefs.GetInt("NeedStarter2", 0) == 0)
        {
            if (GameManager.instance.levelInfo.level == 3 && GameManager.instance.levelInfo.stage == 5)
            {
                PlayerPrefs.SetInt("NeedStarter2", 1);
                PlayerPrefs.SetInt("NeedStarter", 1);
            }
        }

        MusicManager.instance.LoadedScene(MusicManager.instance.currentSceneName, "Level_End");
        AdRewards.instance.HidePopup();

        // Progress only moves forward. With stored level 2, stage 4, finishing a stage whose next
        // point is level 2, stage 3 fails 4 <= 3 and changes nothing. The score is submitted only
        // when progress is written.
        if (PlayerInfo.instance.currentLevel < GameManager.instance.levelInfo.nextLevel)
        {
            PlayerInfo.instance.currentLevel = GameManager.instance.levelInfo.nextLevel;
            PlayerInfo.instance.currentStage = GameManager.instance.levelInfo.nextStage;
            SetScore(GameManager.instance.levelInfo.levelScoreNumber);
        }
        else if (PlayerInfo.instance.currentLevel == GameManager.instance.levelInfo.nextLevel)
        {
            if (PlayerInfo.instance.currentStage <= GameManager.instance.levelInfo.nextStage)
            {
                PlayerInfo.instance.currentStage = GameManager.instance.levelInfo.nextStage;
                SetScore(GameManager.instance.levelInfo.levelScoreNumber);
            }
        }

        AchivementManager.instance.CompletedMission();
        GoalManager.instance.GoalComplete();

        GoalManager.instance.SaveGoals();


        // Set before the end coroutine starts.
        gameOver = true;
        playerController.SaveAtCheckpoint();
        StartCoroutine(EndGame());
        AnalyticsManager.instance.SendCompleteStage(GameManager.instance.levelInfo.stage, GameManager.instance.levelInfo.level);
        AnalyticsManager.instance.SendStageComplete(GameManager.instance.levelInfo.id);
    }

    /// <summary>
    /// Builds the end screen and credits the collected gold, achievements and leaderboards first.
    /// It then fades, and after 0.1 seconds shows the end canvas.
    /// </summary>
    IEnumerator EndGame()
    {
        UIEndGameSalvage.instance.SetUpGoals();

        UIEndGameSalvage.instance.SetUp(UISalvage.instance.tokensColleted);

        //set coins
        PlayerInfo.instance.AddGold(UISalvage.instance.coinsCollected);
        AchivementManager.instance.GotGold(UISalvage.instance.coinsCollected);
        LeaderboardManager.instance.AddScore(LeaderBoardInfo.LeaderboardType.missions, 1);
        LeaderboardManager.instance.AddScore(LeaderBoardInfo.LeaderboardType.gold, UISalvage.instance.coinsCollected);


        myFade.FadeOut(0);

        yield return new WaitForSeconds(0.1f);

        canvasEnd.SetActive(true);

        UIEndGameSalvage.instance.ShowMenu(false);

        yield return new WaitForSeconds(.5f);
    }

    public void OnClickRestart()
    {
        // GetSceneAt(0) is the first currently loaded scene, not build index 0.
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
    }

    public void OnClickNext()
    {
        SceneManager.LoadScene("MainMenu");
    }




    /// <summary>
    /// Only runs when the player is logged in to Facebook. It posts the score to the Graph API
    /// /me/scores endpoint, and the callback only logs the raw response.
    /// </summary>
    public void SetScore(int score)
    {
        if (FB.IsLoggedIn == true)
        {
            var scoreData = new Dictionary<string, string>();
            scoreData["score"] = score.ToString();

            FB.API("/me/scores", HttpMethod.POST, delegate (IGraphResult result)
            {
                Debug.Log("Score submit result: " + result.RawResult);
            }, scoreData);
        }
    }
}
