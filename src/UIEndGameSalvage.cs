/*
 * Runs the end-of-level reward screen: it counts goals, animates the XP bar, rolls token drops
 * into up to three crates and shows them as items. The caller is expected to run SetUpGoals, then
 * SetUp, which shows the starting XP and rolls and stores every drop at once, then ShowMenu, whose
 * coroutine plays everything back. Awake must run before the player's XP for the level is added,
 * because the start values are captured there and the finish values later. The coroutine waits on
 * two flags that buttons set: hasHitBox from OnClickBox and canContinueLevel from
 * OnClickOKLevelUp. Passing force skips the goal animation, skips the wait for crate clicks and
 * skips the second and third crates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIEndGameSalvage : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the most recently awakened instance is the one other code reaches.
	/// </summary>
	public static UIEndGameSalvage instance;
    public GameObject menuItem;

    /// <summary>
    /// Starts as the value passed to SetUp. Unless force is set, GetRandomTokens replaces it with a
    /// random roll, and the drop loops count it down to zero.
    /// </summary>
    public int numberEarned;

    public Transform itemTransform;
    public GameObject item;

    /// <summary>
    /// The order matters: items are shown in this order, and the tutorial path always grants the
    /// entry at index 2.
    /// </summary>
    public List<TokenInfo> tokens = new List<TokenInfo>();
    /// <summary>
    /// Counts per token for the first crate. With the starter pack, and without force, each roll
    /// adds 2, and the display later halves this back.
    /// </summary>
    public Dictionary<TokenInfo, int> tokensEarned = new Dictionary<TokenInfo, int>();
    /// <summary>
    /// Second crate, filled only when more than one goal was completed and force is off.
    /// </summary>
    public Dictionary<TokenInfo, int> tokensEarnedBox2 = new Dictionary<TokenInfo, int>();
    /// <summary>
    /// Third crate, filled only when more than two goals were completed and force is off.
    /// </summary>
    public Dictionary<TokenInfo, int> tokensEarnedBox3 = new Dictionary<TokenInfo, int>();
    public List<GameObject> items = new List<GameObject>();
    /// <summary>
    /// Decorations shown and hidden together with the crate.
    /// </summary>
    public List<GameObject> boxitems = new List<GameObject>();

    public Text coinTotal;
    public Text coinAddition;

    public GameObject bg;

    public GameObject eclimation;

    /// <summary>
    /// Holds 0..n-1 in order, so tks[possibleTokens[i]] is simply tks[i].
    /// </summary>
    public List<int> possibleTokens = new List<int>();
    public List<UIGoalItem> goalItems = new List<UIGoalItem>();

    /// <summary>
    /// Goals first earned in this run; DoShow plays their star animation one after another.
    /// </summary>
    public List<UIGoalItem> itemsToAnimate = new List<UIGoalItem>();

    /// <summary>
    /// startLevel and startXP come from Awake. finishXP and finsishLevel come from SetUpXP, after
    /// the XP has been granted.
    /// </summary>
    public int startLevel;
    public int startXP;
    public int finishXP;
    public int finsishLevel;
    public Slider xpSlider;
    public Text xpAmount;
    public Text xpGained;

    public GameObject coinItems;

    /// <summary>
    /// Set by OnClickBox. DoShow waits on it before revealing each crate and clears it between
    /// crates.
    /// </summary>
    public bool hasHitBox;
    public ParticleSystem boxExplosion;
    public GameObject box;

    public GameObject nextButyton;

    /// <summary>
    /// Counts completed goals across SetUpGoals. GetRandomTokens reads it to decide on crates 2 and
    /// 3, so goals must be set up first.
    /// </summary>
    public int goalsCompleted;

    public Text boxMulti;

    public GameObject openText;

    /// <summary>
    /// Gates OnClickBox. It is only set once DoShow is ready for a crate, so early clicks do
    /// nothing.
    /// </summary>
    public bool canOpenBox;

    public GameObject noGoals;

    public GameObject multi;

	// Use this for initialization
	public void Awake () {
		// Takes a snapshot of level and XP before any reward changes them. SetUpXP and the bar
		// animation start from this snapshot.
		instance = this;

        startLevel = PlayerInfo.instance.level;
        startXP = PlayerInfo.instance.xp;
	}

    /// <summary>
    /// With force the given number of drops is used as it is. Otherwise GetRandomTokens replaces it
    /// with a roll.
    /// </summary>
    public void SetUp(int number, bool force = false)
    {
        numberEarned = number;

        // The XP bar is optional; screens without it skip the XP step entirely.
        if (xpAmount)
        {
            SetUpXP();
        }

        GetRandomTokens(force);
    }

    /// <summary>
    /// Indexes goals by the position of each UI slot, so GoalManager needs at least as many goals
    /// as there are goalItems.
    /// </summary>
    public void SetUpGoals()
    {
        // With no goals, the slots are hidden and a placeholder is shown instead.
        if (GoalManager.instance.goals.Count <= 0)
        {
            noGoals.SetActive(true);

            foreach(UIGoalItem goalItem in goalItems)
            {
                goalItem.gameObject.SetActive(false);
            }
        }
        else
        {
            noGoals.SetActive(false);

            foreach (UIGoalItem goalItem in goalItems)
            {
                goalItem.gameObject.SetActive(true);
            }

            for (int i = 0; i < goalItems.Count; i++)
            {
                // A goal awarded in an earlier run is shown complete with no animation, and only
                // the completeLevel type adds to goalsCompleted. The other types done earlier do
                // not count toward extra crates.
                if (GoalManager.instance.goals[i].awarded)
                {
                    goalItems[i].SetUp(GetStringForTitle(GoalManager.instance.goals[i].goalType), true);

                    if (GoalManager.instance.goals[i].goalType == Goal.GoalType.completeLevel)
                    {
                        goalsCompleted++;
                    }
                }
                else
                {
                    // A goal first earned now always counts, whatever its type. It is queued for
                    // the star animation and reported to analytics by slot: slot 0 as goal 1, slot
                    // 1 as goal 2, any later slot as goal 3.
                    if (GoalManager.instance.goals[i].EarnedThisTime())
                    {
                        goalItems[i].SetUpForAnimation(GetStringForTitle(GoalManager.instance.goals[i].goalType), false);
                        goalsCompleted++;
                        itemsToAnimate.Add(goalItems[i]);

                        if (i == 0)
                        {
                            AnalyticsManager.instance.CompletedGoal1(GameManager.instance.levelInfo.id);
                        }
                        else if (i == 1)
                        {
                            AnalyticsManager.instance.CompletedGoal2(GameManager.instance.levelInfo.id);
                        }
                        else
                        {
                            AnalyticsManager.instance.CompletedGoal3(GameManager.instance.levelInfo.id);
                        }
                    }
                    else
                    {
                        goalItems[i].SetUp(GetStringForTitle(GoalManager.instance.goals[i].goalType), false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a goal type to its localized title. Any type without a case returns an empty string.
    /// </summary>
    public string GetStringForTitle(Goal.GoalType t)
    {
        string s = string.Empty;

        switch(t)
        {
            case Goal.GoalType.completeLevel:
                s = LanguageManager.instance.GetText("GoalComplete");
                break;
            case Goal.GoalType.noLivesLost:
                s = LanguageManager.instance.GetText("GoalDontDie");
                break;
            case Goal.GoalType.noDamageTaken:
                s = LanguageManager.instance.GetText("GoalNoHit");
                break;
            case Goal.GoalType.killAll:
                s = LanguageManager.instance.GetText("GoalKillAll");
                break;
        }

        return s;
    }

    public void SetUpXP()
    {
        // At the level cap there is no next threshold, so the bar is shown full and labelled MAX.
        if (startLevel == PlayerInfo.instance.levelCap)
        {
            xpAmount.text = "MAX";
            xpSlider.value = 1f;
        }
        else
        {
            // Shows progress within the current level. For example, thresholds of 100 and 250 with
            // startXP 160 give "60/150" and a slider value of 0.4.
            xpAmount.text = (startXP - PlayerInfo.instance.levels[startLevel].amountNeeded).ToString() + "/" + (PlayerInfo.instance.levels[startLevel + 1].amountNeeded - PlayerInfo.instance.levels[startLevel].amountNeeded).ToString();
            xpSlider.value = (float)(startXP - PlayerInfo.instance.levels[startLevel].amountNeeded) / (PlayerInfo.instance.levels[startLevel + 1].amountNeeded - PlayerInfo.instance.levels[startLevel].amountNeeded);
        }

        // Read after the reward has been applied, so the gap from startXP is the XP gained in this
        // run.
        finishXP = PlayerInfo.instance.xp;
        finsishLevel = PlayerInfo.instance.level;
    }

    /// <summary>
    /// Only destroys the spawned reward items; the crate and the goal slots are left as they are.
    /// </summary>
    public void OnClickContinue()
    {
        if (bg)
        {
            bg.SetActive(false);
        }

        foreach (GameObject i in items)
        {
            Destroy(i);
        }

        items.Clear();

        menuItem.SetActive(false);
    }

    /// <summary>
    /// force is passed straight to DoShow.
    /// </summary>
    public void ShowMenu(bool force = false)
    {
        StartCoroutine(DoShow(force));
    }

    /// <summary>
    /// Lets the XP animation in DoShow go on after it stopped for a level-up panel.
    /// </summary>
    public void OnClickOKLevelUp()
    {
        MenuSoundManager.instance.PlaySound("ui_button");
        canContinueLevel = true;
    }

    /// <summary>
    /// Cleared by DoShow at each level-up and set again by OnClickOKLevelUp. DoShow waits frame by
    /// frame while it is false.
    /// </summary>
    bool canContinueLevel = true;
    IEnumerator DoShow(bool force = false)
    {
        if (bg)
        {
            bg.SetActive(true);
        }

        // Shows the background first, and the panel pops in a second later.
        yield return new WaitForSeconds(1f);

        menuItem.SetActive(true);

        Hashtable hash = new Hashtable();
        hash.Add("scale", new Vector3(0f, 0f, 0f));
        hash.Add("time", Random.Range(1.5f, 1.75f));
        hash.Add("easetype", "easeOutBack");
        iTween.ScaleFrom(menuItem, hash);
        // Resets the flag so a leftover false cannot stall the XP animation.
        canContinueLevel = true;

        if (xpAmount)
        {
            yield return new WaitForSeconds(1f);

            

            if (startLevel != PlayerInfo.instance.levelCap)
            {
                xpGained.text = "+" + (finishXP - startXP).ToString();

                int shownXP = startXP;
                int curLevel = startLevel;
                float timer = 0f;

                // timer rises by half of deltaTime each frame, so the Lerp from startXP to
                // finishXP takes about two seconds. The loop ends once the lerped value reaches
                // finishXP or the level reaches the cap.
                while (shownXP < finishXP && curLevel < PlayerInfo.instance.levelCap)
                {
                    shownXP = (int)Mathf.Lerp(startXP, finishXP, timer);
                    timer += (Time.deltaTime * .5f);

                    // Only one threshold is checked per frame. A gain that spans two levels
                    // triggers the second level-up on the next frame.
                    if (shownXP >= PlayerInfo.instance.levels[curLevel + 1].amountNeeded)
                    {
                        curLevel++;
                        canContinueLevel = false;

                        UILevelUpPanel.instance.OnClickLevelUp(curLevel);
                    }

                    // The animation stays frozen while the level-up panel is open, until
                    // OnClickOKLevelUp is pressed.
                    while (!canContinueLevel)
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    // A level-up to the cap has no next threshold: the bar is pinned full, as SetUpXP
                    // does at the cap.
                    if (curLevel < PlayerInfo.instance.levelCap)
                    {
                        xpSlider.value = (float)(shownXP - PlayerInfo.instance.levels[curLevel].amountNeeded) / (PlayerInfo.instance.levels[curLevel + 1].amountNeeded - PlayerInfo.instance.levels[curLevel].amountNeeded);
                        xpAmount.text = PlayerInfo.instance.GetCommas((shownXP - PlayerInfo.instance.levels[curLevel].amountNeeded)) + "/" + PlayerInfo.instance.GetCommas((PlayerInfo.instance.levels[curLevel + 1].amountNeeded - PlayerInfo.instance.levels[curLevel].amountNeeded));
                    }
                    else
                    {
                        xpAmount.text = "MAX";
                        xpSlider.value = 1f;
                    }

                    yield return new WaitForEndOfFrame();
                }
            }            
        }

        yield return new WaitForSeconds(.05f);

        // Goal stars play 0.35 s apart, and only after that does the crate become clickable.
        if (!force)
        {
            boxMulti.text = string.Empty;

            for (int i = 0; i < itemsToAnimate.Count; i++)
            {
                itemsToAnimate[i].DoAnimation();
                yield return new WaitForSeconds(.35f);
            }

            openText.SetActive(true);
            canOpenBox = true;
        }

        // Waits for the first crate to be opened. With force the wait is skipped.
        while(!hasHitBox && !force)
        {
            yield return new WaitForEndOfFrame();
        }

        ////BOX /////
        for (int i = 0; i < tokens.Count; i++)
        {
            // Spawns one item per token in crate 1, following the order of tokens, with a 0.05 s
            // pause per token whether or not it dropped.
            if (tokensEarned.ContainsKey(tokens[i]))
            {
                GameObject g = Instantiate(item);
                g.transform.SetParent(itemTransform);
                g.transform.localScale = new Vector3(1f, 1f, 1f);
                int need = tokensEarned[tokens[i]];

                // The starter pack's stored count is halved for display, for example 6 becomes 3.
                // The multiplier step later shows it doubled again.
                if (PlayerInfo.instance.hasStarterPack)
                {
                    need = (int)(need * .5f);
                }

                g.GetComponent<UISalvageItem>().SetUp(tokens[i], need);
                hash.Clear();
                hash.Add("scale", new Vector3(0f, 0f, 0f));
                hash.Add("time", Random.Range(1.5f, 1.75f));
                hash.Add("easetype", "easeOutBack");
                iTween.ScaleFrom(g, hash);
                items.Add(g);
            }

            yield return new WaitForSeconds(.05f);
        }

        // Crate 2 has contents only when GetRandomTokens filled it, which needs more than one goal
        // and no force.
        if (tokensEarnedBox2.Count > 0)
        {
            yield return new WaitForSeconds(1.5f);

            // Re-arms the crate so a new click is needed.
            hasHitBox = false;
            openText.SetActive(true);
            canOpenBox = true;

            box.SetActive(true);
            boxMulti.text = "#2";

            foreach (GameObject g in boxitems)
            {
                g.SetActive(true);
            }

            while (!hasHitBox && !force)
            {
                yield return new WaitForEndOfFrame();
            }

            for (int i = 0; i < tokens.Count; i++)
            {
                if (tokensEarnedBox2.ContainsKey(tokens[i]))
                {
                    bool hasAlready = false;

                    // An item already on screen is matched by its shown name. Its amount grows
                    // instead of a second item being spawned.
                    foreach (GameObject g in items)
                    {
                        UISalvageItem salv = g.GetComponent<UISalvageItem>();

                        if (salv && salv.itemName.text == tokens[i].name)
                        {
                            int need = tokensEarnedBox2[tokens[i]];

                            if (PlayerInfo.instance.hasStarterPack)
                            {
                                need = (int)(need * .5f);
                            }

                            salv.amt += need;
                            salv.amount.text = "+" + salv.amt;
                            hasAlready = true;
                        }
                    }

                    if (!hasAlready)
                    {
                        GameObject g = Instantiate(item);
                        g.transform.SetParent(itemTransform);
                        g.transform.localScale = new Vector3(1f, 1f, 1f);
                        int need = tokensEarnedBox2[tokens[i]];

                        if (PlayerInfo.instance.hasStarterPack)
                        {
                            need = (int)(need * .5f);
                        }

                        g.GetComponent<UISalvageItem>().SetUp(tokens[i], need);
                        hash.Clear();
                        hash.Add("scale", new Vector3(0f, 0f, 0f));
                        hash.Add("time", Random.Range(1.5f, 1.75f));
                        hash.Add("easetype", "easeOutBack");
                        iTween.ScaleFrom(g, hash);
                        items.Add(g);
                    }
                }

                yield return new WaitForSeconds(.05f);
            }
        }

        // Clears the flag so the third crate needs its own click.
        hasHitBox = false;

        // Crate 3 works like crate 2, with the same merge by name into existing items.
        if (tokensEarnedBox3.Count > 0)
        {
            yield return new WaitForSeconds(1.5f);
            openText.SetActive(true);
            canOpenBox = true;
            box.SetActive(true);
            boxMulti.text = "#3";

            foreach (GameObject g in boxitems)
            {
                g.SetActive(true);
            }

            while (!hasHitBox && !force)
            {
                yield return new WaitForEndOfFrame();
            }

            for (int i = 0; i < tokens.Count; i++)
            {
                if (tokensEarnedBox3.ContainsKey(tokens[i]))
                {
                    bool hasAlready = false;

                    foreach (GameObject g in items)
                    {
                        UISalvageItem salv = g.GetComponent<UISalvageItem>();

                        if (salv && salv.itemName.text == tokens[i].name)
                        {
                            int need = tokensEarnedBox3[tokens[i]];

                            if (PlayerInfo.instance.hasStarterPack)
                            {
                                need = (int)(need * .5f);
                            }

                            salv.amt += need;
                            salv.amount.text = "+" + salv.amt;
                            hasAlready = true;
                        }
                    }

                    if (!hasAlready)
                    {
                        GameObject g = Instantiate(item);
                        g.transform.SetParent(itemTransform);
                        g.transform.localScale = new Vector3(1f, 1f, 1f);
                        int need = tokensEarnedBox3[tokens[i]];

                        if (PlayerInfo.instance.hasStarterPack)
                        {
                            need = (int)(need * .5f);
                        }

                        g.GetComponent<UISalvageItem>().SetUp(tokens[i], need);
                        hash.Clear();
                        hash.Add("scale", new Vector3(0f, 0f, 0f));
                        hash.Add("time", Random.Range(1.5f, 1.75f));
                        hash.Add("easetype", "easeOutBack");
                        iTween.ScaleFrom(g, hash);
                        items.Add(g);
                    }
                }

                yield return new WaitForSeconds(.05f);
            }
        }

        yield return new WaitForSeconds(.25f);

        // With the starter pack, each item's amount is shown doubled next to the multiplier badge.
        // For example, a stored 6 is shown as 3 and then as +6.
        if (multi && PlayerInfo.instance.hasStarterPack)
        {
            multi.SetActive(true);

            hash.Clear();
            hash.Add("scale", new Vector3(0f, 0f, 0f));
            hash.Add("time", Random.Range(1.5f, 1.75f));
            hash.Add("easetype", "easeOutBack");
            iTween.ScaleFrom(multi, hash);

            foreach (GameObject g in items)
            {
                if (g.GetComponent<UISalvageItem>())
                {
                    g.GetComponent<UISalvageItem>().amount.text = "+" + (g.GetComponent<UISalvageItem>().amt * 2).ToString();

                    hash.Clear();
                    hash.Add("scale", new Vector3(0f, 0f, 0f));
                    hash.Add("time", Random.Range(1.5f, 1.75f));
                    hash.Add("easetype", "easeOutBack");
                    iTween.ScaleFrom(g.GetComponent<UISalvageItem>().amount.gameObject, hash);
                    yield return new WaitForSeconds(.05f);
                }
            }
        }

        // The continue button appears last, once all rewards have been shown.
        if (nextButyton)
        {
            nextButyton.SetActive(true);

            hash.Clear();
            hash.Add("scale", new Vector3(0f, 0f, 0f));
            hash.Add("time", Random.Range(1.5f, 1.75f));
            hash.Add("easetype", "easeOutBack");
            iTween.ScaleFrom(nextButyton, hash);
        }
    }

    public void OnClickBox()
    {
        // Ignores clicks until DoShow has armed the crate. The flag itself stays set, so extra
        // clicks replay the effect.
        if (!canOpenBox)
        {
            return;
        }

        hasHitBox = true;

        boxExplosion.Play();

        box.SetActive(false);

        foreach (GameObject g in boxitems)
        {
            g.SetActive(false);
        }

        MenuSoundManager.instance.PlaySound("ui_crateBreak");
    }

    /// <summary>
    /// Rolls every reward, writes it to the inventory and saves before any of it is shown. DoShow
    /// only displays what was stored here.
    /// </summary>
    public void GetRandomTokens(bool force)
    {
        bool hasShotgun = false;

        // Checks whether the player already carries a weapon whose ID contains "Shotgun".
        // UIManager may be absent, in which case none is found.
        if (UIManager.instance)
        {
            foreach (Weapon w in UIManager.instance.playerController.weapons)
            {
                if (w.myStats.weaponID.Contains("Shotgun"))
                {
                    hasShotgun = true;
                }
            }
        }

        // One-time tutorial reward: on this scene, if the PlayerPrefs flag is unset and no shotgun
        // is held, exactly one of tokens[2] is granted. Crates 2 and 3 stay empty on this path.
        if (Application.loadedLevelName == "Level_0_Stage_1" && PlayerPrefs.GetInt("Tutorial_Shotgun", 0) == 0 && !hasShotgun)
        {
            // Add throws if the key is already present. Nothing above clears tokensEarned on this
            // path.
            tokensEarned.Add(tokens[2], 1);

            PlayerPrefs.SetInt("Tutorial_Shotgun", 1);

            eclimation.SetActive(true);

            foreach (KeyValuePair<TokenInfo, int> k in tokensEarned)
            {
                PlayerInfo.instance.AddInventoryItem(k.Key.id, k.Value, true);
            }

            PlayerInfo.instance.SavePlayerData(true);
        }
        else
        {
            tokensEarned.Clear();
            possibleTokens.Clear();

            List<float> weights = new List<float>();

            if (!force)
            {
                // An integer Range with max+1 includes maxTokenDrops, so the roll runs from
                // tokenDrops to maxTokenDrops inclusive.
                numberEarned = Random.Range(GameManager.instance.levelInfo.tokenDrops, GameManager.instance.levelInfo.maxTokenDrops + 1);
            }

            float max = 0f;

            // When currentLevel is 1, every unlocked token tied to the current stage is granted
            // once, and each grant uses up one drop. If these use up more than the roll, no random
            // drops follow, and dropsPerBox is zero or below, so crates 2 and 3 also roll nothing.
            if (PlayerInfo.instance.currentLevel == 1)
            {
                foreach (TokenInfo t in tokens)
                {
                    if (t.minLevel <= PlayerInfo.instance.level)
                    {
                        if (t.stageToHave == PlayerInfo.instance.currentStage)
                        {
                            if (tokensEarned.ContainsKey(t))
                            {
                                tokensEarned[t]++;

                            }
                            else
                            {
                                Debug.Log("add token " + t.id);
                                tokensEarned.Add(t, 1);
                            }

                            numberEarned--;
                        }
                    }
                }
            }

            List<WeaponInfo> ourWeps = new List<WeaponInfo>();

            // Collects the weapon assets the player owns, using inventory keys that contain "Wep",
            // so drop weights can favour their tokens.
            foreach (KeyValuePair<string, int> item in PlayerInfo.instance.inventory)
            {
                if (item.Key.Contains("Wep"))
                {
                    ourWeps.Add(Resources.Load("Weapons/" + item.Key) as WeaponInfo);
                }
            }

            // Starts from every token the player's level has unlocked.
            List<TokenInfo> tks = new List<TokenInfo>();

            for (int i = 0; i < tokens.Count; i++)
            {
                if (PlayerInfo.instance.level >= tokens[i].minLevel)
                {
                    tks.Add(tokens[i]);
                }
            }

            if (!force)
            {
                // Range(1, 9) gives 1 to 8. Random tokens are removed until at most that many
                // candidates are left.
                int range = Random.Range(1, 9);

                while (tks.Count > range)
                {
                    tks.RemoveAt(Random.Range(0, tks.Count));
                }
            }

            // Builds cumulative weights. A token whose matching owned weapon is below the player's
            // level adds 1.5 times its chance, once per such weapon. For example, chances 10, 20
            // and 10, with the middle token's weapon below level, give weights 10, 40 and 50.
            for (int i = 0; i < tks.Count; i++)
            {
                possibleTokens.Add(i);

                bool hasWep = false;

                foreach (WeaponInfo w in ourWeps)
                {
                    if (w.myStats.weaponToken == tks[i].id)
                    {
                        hasWep = true;

                        if (w.myStats.level < PlayerInfo.instance.level)
                        {
                            max += (tks[i].chance * 1.5f);
                        }
                        else
                        {
                            max += tks[i].chance;
                        }
                    }
                }

                if (!hasWep)
                {
                    max += tks[i].chance;
                }

                weights.Add(max);
            }

            int dropsPerBox = numberEarned;

            // Each drop draws a number in [0, max] and takes the first token whose cumulative
            // weight reaches it. With weights 10, 40 and 50, a draw of 25 picks the second token.
            while (numberEarned > 0)
            {
                numberEarned--;

                float number = Random.Range(0f, max);

                for (int i = 0; i < weights.Count; i++)
                {
                    if (number <= weights[i])
                    {
                        if (tokensEarned.ContainsKey(tks[possibleTokens[i]]))
                        {
                            // Under the starter pack each drop adds 2 instead of 1, unless force
                            // is set.
                            if (PlayerInfo.instance.hasStarterPack && !force)
                            {
                                tokensEarned[tks[possibleTokens[i]]] += 2;
                            }
                            else
                            {
                                tokensEarned[tks[possibleTokens[i]]]++;
                            }
                        }
                        else
                        {
                            if (PlayerInfo.instance.hasStarterPack && !force)
                            {
                                tokensEarned.Add(tks[possibleTokens[i]], 2);
                            }
                            else
                            {
                                tokensEarned.Add(tks[possibleTokens[i]], 1);
                            }
                        }

                        break;
                    }
                }
            }

            // The counts are added to the inventory exactly as stored, doubled when the starter
            // pack applies.
            foreach (KeyValuePair<TokenInfo, int> k in tokensEarned)
            {
                PlayerInfo.instance.AddInventoryItem(k.Key.id, k.Value, false);
            }

            // The second crate rolls a fresh candidate set and weights, with the same number of
            // drops as crate 1 (dropsPerBox).
            if (!force && goalsCompleted > 1)
            {
                tks.Clear();

                for (int i = 0; i < tokens.Count; i++)
                {
                    if (PlayerInfo.instance.level >= tokens[i].minLevel)
                    {
                        tks.Add(tokens[i]);
                    }
                }

                if (!force)
                {
                    int range = Random.Range(1, 9);

                    while (tks.Count > range)
                    {
                        tks.RemoveAt(Random.Range(0, tks.Count));
                    }
                }

                possibleTokens.Clear();
                max = 0f;
                weights.Clear();

                for (int i = 0; i < tks.Count; i++)
                {
                    possibleTokens.Add(i);

                    bool hasWep = false;

                    foreach (WeaponInfo w in ourWeps)
                    {
                        if (w.myStats.weaponToken == tks[i].id)
                        {
                            hasWep = true;

                            if (w.myStats.level < PlayerInfo.instance.level)
                            {
                                max += (tks[i].chance * 1.5f);
                            }
                            else
                            {
                                max += tks[i].chance;
                            }
                        }
                    }

                    if (!hasWep)
                    {
                        max += tks[i].chance;
                    }

                    weights.Add(max);
                }

                numberEarned = dropsPerBox;

                while (numberEarned > 0)
                {
                    numberEarned--;

                    float number = Random.Range(0f, max);

                    for (int i = 0; i < weights.Count; i++)
                    {
                        if (number <= weights[i])
                        {
                            if (tokensEarnedBox2.ContainsKey(tks[possibleTokens[i]]))
                            {
                                if (PlayerInfo.instance.hasStarterPack && !force)
                                {
                                    tokensEarnedBox2[tks[possibleTokens[i]]] += 2;
                                }
                                else
                                {
                                    tokensEarnedBox2[tks[possibleTokens[i]]]++;
                                }
                            }
                            else
                            {
                                if (PlayerInfo.instance.hasStarterPack && !force)
                                {
                                    tokensEarnedBox2.Add(tks[possibleTokens[i]], 2);
                                }
                                else
                                {
                                    tokensEarnedBox2.Add(tks[possibleTokens[i]], 1);
                                }
                            }

                            break;
                        }
                    }
                }

                foreach (KeyValuePair<TokenInfo, int> k in tokensEarnedBox2)
                {
                    PlayerInfo.instance.AddInventoryItem(k.Key.id, k.Value, false);
                }
            }

            // The third crate repeats the crate 2 roll and needs more than two completed goals.
            if (!force && goalsCompleted > 2)
            {
                tks.Clear();

                for (int i = 0; i < tokens.Count; i++)
                {
                    if (PlayerInfo.instance.level >= tokens[i].minLevel)
                    {
                        tks.Add(tokens[i]);
                    }
                }

                if (!force)
                {
                    int range = Random.Range(1, 9);

                    while (tks.Count > range)
                    {
                        tks.RemoveAt(Random.Range(0, tks.Count));
                    }
                }

                possibleTokens.Clear();
                max = 0f;
                weights.Clear();

                for (int i = 0; i < tks.Count; i++)
                {
                    possibleTokens.Add(i);

                    bool hasWep = false;

                    foreach (WeaponInfo w in ourWeps)
                    {
                        if (w.myStats.weaponToken == tks[i].id)
                        {
                            hasWep = true;

                            if (w.myStats.level < PlayerInfo.instance.level)
                            {
                                max += (tks[i].chance * 1.5f);
                            }
                            else
                            {
                                max += tks[i].chance;
                            }
                        }
                    }

                    if (!hasWep)
                    {
                        max += tks[i].chance;
                    }

                    weights.Add(max);
                }

                numberEarned = dropsPerBox;

                while (numberEarned > 0)
                {
                    numberEarned--;

                    float number = Random.Range(0f, max);

                    for (int i = 0; i < weights.Count; i++)
                    {
                        if (number <= weights[i])
                        {
                            if (tokensEarnedBox3.ContainsKey(tks[possibleTokens[i]]))
                            {
                                if (PlayerInfo.instance.hasStarterPack && !force)
                                {
                                    tokensEarnedBox3[tks[possibleTokens[i]]] += 2;
                                }
                                else
                                {
                                    tokensEarnedBox3[tks[possibleTokens[i]]]++;
                                }
                            }
                            else
                            {
                                if (PlayerInfo.instance.hasStarterPack && !force)
                                {
                                    tokensEarnedBox3.Add(tks[possibleTokens[i]], 2);
                                }
                                else
                                {
                                    tokensEarnedBox3.Add(tks[possibleTokens[i]], 1);
                                }
                            }

                            break;
                        }
                    }
                }

                foreach (KeyValuePair<TokenInfo, int> k in tokensEarnedBox3)
                {
                    PlayerInfo.instance.AddInventoryItem(k.Key.id, k.Value, false);
                }
            }

            // A single save after all the crates have been written.
            PlayerInfo.instance.SavePlayerData(true);
        }
    }
}
