using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The player's saved data: currencies, inventory, health, XP, progress, lives and the day boost.
/// Kept across scenes; loads from PlayerPrefs when the game starts and saves with SavePlayerData.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    public static PlayerInfo instance;

    public bool needsToDownload;
    public bool downloadComplete;
    public bool doneLoading;

    public int dake;
    public Dictionary<string, int> inventory = new Dictionary<string, int>();
    public int grenades;
    public BagInfo myBag;

    public float currentHealth;
    public float maxHealth;

    public int xp;
    public int level = 1;
    public int levelCap;
    public List<XPLevel> levels = new List<XPLevel>();

    public int currentLevel;
    public int currentStage = 1;

    public int lives;
    public int maxLives = 5;
    public int fbLife;
    // Seconds of real time that one life takes to refill.
    public float lifeChargetime = 1200f;

    public bool hasStarterPack;

    // The coin balance is the "Coins" key that WeaponInfoMenu also reads and writes.
    public int gold
    {
        get { return PlayerPrefs.GetInt("Coins", 0); }
        set { PlayerPrefs.SetInt("Coins", value); }
    }

    public void Awake()
    {
        if (instance && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        LoadLevels();
        LoadPlayerData();
        doneLoading = true;
    }

    public void Update()
    {
        CheckLivesSeconds();
    }

    // The XP table: one XPInfo asset per level, XP/0 .. XP/n.
    void LoadLevels()
    {
        levels.Clear();
        XPInfo info;
        while ((info = Resources.Load<XPInfo>("XP/" + levels.Count)) != null)
        {
            levels.Add(new XPLevel
            {
                level = int.Parse(info.level), amountNeeded = info.xpNeeded, health = info.health,
                coinOne = info.coinOne, coinTwo = info.coinTwo, coinThree = info.coinThree, coinFour = info.coinFour,
                parts1 = info.parts1, parts2 = info.parts2, parts3 = info.parts3,
                parts4 = info.parts4, parts5 = info.parts5, parts6 = info.parts6,
                levelUpMessage = info.message
            });
        }
        levelCap = levels.Count - 1;
    }

    void LoadPlayerData()
    {
        if (PlayerPrefs.GetInt("HasSave", 0) == 0)
        {
            NewPlayer();
            return;
        }
        dake = PlayerPrefs.GetInt("Dake", 0);
        xp = PlayerPrefs.GetInt("XP", 0);
        level = PlayerPrefs.GetInt("Level", 1);
        currentHealth = PlayerPrefs.GetFloat("Health", levels[level].health);
        maxHealth = levels[level].health;
        grenades = PlayerPrefs.GetInt("Grenades", 0);
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 0);
        currentStage = PlayerPrefs.GetInt("CurrentStage", 1);
        lives = PlayerPrefs.GetInt("Lives", maxLives);
        fbLife = PlayerPrefs.GetInt("FBLife", 0);
        hasStarterPack = PlayerPrefs.GetInt("StarterPack", 0) == 1;
        inventory = JsonSerializer.Deserialize<Dictionary<string, int>>(PlayerPrefs.GetString("Inventory", "{}"));
        LoadBag();
    }

    // A new player has what the bootcamp needs: a bag, the knife, grenades, the pistol and its ammo.
    void NewPlayer()
    {
        inventory.Clear();
        inventory["Bag_0"] = 1;
        inventory["Wep_Knife_0"] = 1;
        inventory["Wep_Grenade_0"] = 1;
        inventory["Wep_Pistol_0"] = 1;
        inventory["Ammo_Pistol"] = 30;
        LoadBag();
        grenades = myBag.grenadeCount;
        level = 1;
        xp = levels[level].amountNeeded;
        currentHealth = maxHealth = levels[level].health;
        lives = maxLives;
        SetLifeTime(DateTime.UtcNow);
        SavePlayerData(false);
    }

    void LoadBag()
    {
        foreach (var item in inventory)
        {
            if (item.Key.Contains("Bag"))
            {
                myBag = Resources.Load<BagInfo>("Bag/" + item.Key);
            }
        }
    }

    // There is no cloud save: upload only says that the caller would have sent it.
    public void SavePlayerData(bool upload)
    {
        PlayerPrefs.SetInt("HasSave", 1);
        PlayerPrefs.SetInt("Dake", dake);
        PlayerPrefs.SetInt("XP", xp);
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetFloat("Health", currentHealth);
        PlayerPrefs.SetInt("Grenades", grenades);
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        PlayerPrefs.SetInt("CurrentStage", currentStage);
        PlayerPrefs.SetInt("Lives", lives);
        PlayerPrefs.SetInt("FBLife", fbLife);
        PlayerPrefs.SetInt("StarterPack", hasStarterPack ? 1 : 0);
        PlayerPrefs.SetString("Inventory", JsonSerializer.Serialize(inventory));
        PlayerPrefs.Save();
    }

    //=============================currencies

    public void AddGold(int amount)
    {
        gold += amount;
        UpdateMoney();
    }

    public void AddDake(int amount, bool save)
    {
        dake += amount;
        UpdateMoney();
        if (save)
        {
            SavePlayerData(false);
        }
    }

    public bool MakePurchaseGold(int cost)
    {
        if (gold < cost)
        {
            return false;
        }
        AddGold(-cost);
        return true;
    }

    public bool MakePurchaseDake(int cost)
    {
        if (dake < cost)
        {
            return false;
        }
        AddDake(-cost, true);
        return true;
    }

    void UpdateMoney()
    {
        if (UIMoney.instance)
        {
            UIMoney.instance.UpdateCurrency();
        }
    }

    public string GetCommas(int amount)
    {
        return amount.ToString("N0", CultureInfo.InvariantCulture);
    }

    //=============================inventory

    public void AddInventoryItem(string id, int amount, bool save = false)
    {
        inventory[id] = (inventory.ContainsKey(id) ? inventory[id] : 0) + amount;
        if (id.Contains("Bag"))
        {
            LoadBag();
        }
        if (save)
        {
            SavePlayerData(false);
        }
    }

    // Adds up to the cap: 25 of 30 plus 10 gives 30.
    public void AddInventoryItem(string id, int amount, int max, bool save = false)
    {
        int have = inventory.ContainsKey(id) ? inventory[id] : 0;
        AddInventoryItem(id, Mathf.Max(0, Mathf.Min(amount, max - have)), save);
    }

    // Never below zero; removeWhenEmpty drops the entry once nothing is left.
    public void RemoveInventoryItem(string id, int amount, bool save = false, bool removeWhenEmpty = false)
    {
        if (!inventory.ContainsKey(id))
        {
            return;
        }
        inventory[id] = Mathf.Max(0, inventory[id] - amount);
        if (removeWhenEmpty && inventory[id] == 0)
        {
            inventory.Remove(id);
        }
        if (save)
        {
            SavePlayerData(false);
        }
    }

    //=============================health

    public void AddHealth(int amount)
    {
        currentHealth = Mathf.Min(maxHealth, currentHealth + amount);
    }

    public void RemoveHealth(float amount)
    {
        currentHealth = Mathf.Max(0, currentHealth - amount);
    }

    public float GetHealthPercent()
    {
        return currentHealth / maxHealth;
    }

    //=============================xp

    // Each threshold crossed raises the level, up to the cap, and sets health to the new level's.
    public void AddXP(int amount)
    {
        xp += amount;
        bool levelledUp = false;
        while (level < levelCap && xp >= levels[level + 1].amountNeeded)
        {
            level++;
            levelledUp = true;
        }
        if (levelledUp)
        {
            currentHealth = maxHealth = levels[level].health;
            if (UIManager.instance)
            {
                UIManager.instance.StartCoroutine(UIManager.instance.DoLevelUpMessage());
            }
        }
    }

    // The enemy's level against the player's, on the 0..4 scale that XPManager and UIHealthBar
    // read: 0 far below (no XP), 1 below, 2 the same, 3 above, 4 far above.
    public int GetDifficulty(int enemyLevel)
    {
        int difference = enemyLevel - level;
        if (difference <= -3) return 0;
        if (difference < 0) return 1;
        if (difference == 0) return 2;
        if (difference <= 2) return 3;
        return 4;
    }

    //=============================progress

    // Goals that the stage end saved for a stage, by their index in the stage's goal list.
    public bool GoalComplete(string stage, int goal)
    {
        return PlayerPrefs.GetInt(stage + "_Goal_" + goal, 0) == 1;
    }

    //=============================lives

    DateTime GetTime(string key)
    {
        return new DateTime(long.Parse(PlayerPrefs.GetString(key, DateTime.UtcNow.Ticks.ToString())), DateTimeKind.Utc);
    }

    void SetLifeTime(DateTime time)
    {
        PlayerPrefs.SetString("LifeTime", time.Ticks.ToString());
    }

    // Seconds into the charge of the next life. A life is added for every lifeChargetime of real
    // time that has passed, up to maxLives; at maxLives nothing charges.
    public float CheckLivesSeconds()
    {
        DateTime now = DateTime.UtcNow;
        DateTime start = GetTime("LifeTime");
        if (lives >= maxLives)
        {
            SetLifeTime(now);
            return 0f;
        }
        float seconds = (float)(now - start).TotalSeconds;
        while (seconds >= lifeChargetime && lives < maxLives)
        {
            lives++;
            seconds -= lifeChargetime;
            start = start.AddSeconds(lifeChargetime);
        }
        SetLifeTime(lives >= maxLives ? now : start);
        return lives >= maxLives ? 0f : seconds;
    }

    public void AddLife(bool save)
    {
        lives = Mathf.Min(maxLives, lives + 1);
        if (save)
        {
            SavePlayerData(false);
        }
    }

    // A death on a stage spends a regular life first, else the Facebook life.
    public void RemoveLife()
    {
        if (lives > 0)
            lives--;
        else
            fbLife = Mathf.Max(0, fbLife - 1);
        SavePlayerData(false);
    }

    //=============================buff

    // The store's day boost lasts that many days of real time.
    public void AddBuff(int days)
    {
        DateTime from = HasBuff() ? GetTime("BuffEnd") : DateTime.UtcNow;
        PlayerPrefs.SetString("BuffEnd", from.AddDays(days).Ticks.ToString());
    }

    public bool HasBuff()
    {
        return PlayerPrefs.HasKey("BuffEnd") && GetTime("BuffEnd") > DateTime.UtcNow;
    }
}
