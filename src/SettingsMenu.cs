/*
 * Keeps a settings panel's sliders, toggles and labels in step with PlayerPrefs keys such as
 * "Difficulty", "ShowHealthBars", "SFX", "Music", "ControlType" and "Quality". ShowMenu loads the
 * stored values into the widgets and opens the panel. Each widget handler then writes its single
 * value back as the player changes it. The control-style and quality toggles refresh their labels
 * right after writing. The remaining handlers change PlayerInfo directly (items, gold, level) or
 * throw an exception.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SettingsMenu : MonoBehaviour
{
    public Slider soundFX;
    public Slider gameMusic;
    public ToggleGroup difficulty;
    public ToggleGroup healthbars;
    public Toggle[] diffToggles;
    public Toggle[] hbar;
    public GameObject optionsmenu;
    public Text controll;
    public Text quality;

    public void ShowMenu()
    {
        // SetQuality writes to the quality label, so it is only called when that label is
        // assigned.
        if (quality)
        {
            SetQuality();
        }
        MenuSoundManager.instance.PlaySound("ui_button");
        if (diffToggles.Length > 0)
        {
            // Stored ints are used as array indexes, so "Difficulty" must be below
            // diffToggles.Length and "ShowHealthBars" below hbar.Length. With nothing saved,
            // toggles 0 and 1 are selected.
            diffToggles[PlayerPrefs.GetInt("Difficulty", 0)].isOn = true;
            // hbar is only guarded by diffToggles' length, so both arrays must be filled together
            // or left empty together.
            hbar[PlayerPrefs.GetInt("ShowHealthBars", 1)].isOn = true;
        }
        soundFX.value = PlayerPrefs.GetFloat("SFX", 1f);
        gameMusic.value = PlayerPrefs.GetFloat("Music", 1f);

        if (optionsmenu)
        {
            optionsmenu.SetActive(true);
        }

        SetControllButton();
    }

    public void SetControllButton()
    {
        if (PlayerPrefs.GetInt("ControlType", 0) == 0)
        {
            // ControlType 0 shows the localized "right" text, and any other value shows "left".
            controll.text = LanguageManager.instance.GetText("right");
        }
        else
        {
            controll.text = LanguageManager.instance.GetText("left");
        }

        // UIManager may be absent, so the control layout is only restyled when an instance exists.
        if (UIManager.instance)
        {
            UIManager.instance.SetControllStyle();
        }
    }

    public void OnClickToggleControll()
    {
        // Flips ControlType between 0 and 1; any nonzero stored value becomes 0.
        if (PlayerPrefs.GetInt("ControlType", 0) == 0)
        {
            PlayerPrefs.SetInt("ControlType", 1);
        }else
        {
            PlayerPrefs.SetInt("ControlType", 0);
        }

        SetControllButton();
    }

    public void OnToogleDifficulty(int dif)
    {
        // dif is stored unchanged and later used by ShowMenu as an index into diffToggles.
        PlayerPrefs.SetInt("Difficulty", dif);
    }

    public void SetSoundFX()
    {
        PlayerPrefs.SetFloat("SFX", soundFX.value);
    }

    public void SetMusic()
    {
        PlayerPrefs.SetFloat("Music", gameMusic.value);
    }

    public void OnToggleHealthBars(int turnOn)
    {
        // turnOn is stored as an index into hbar rather than as a flag.
        PlayerPrefs.SetInt("ShowHealthBars", turnOn);
    }

    public void Close()
    {
        optionsmenu.SetActive(false);
        MenuSoundManager.instance.PlaySound("ui_back");
    }

    public void Reset()
    {
        PlayerPrefs.DeleteAll();
        // "Reset" is set after DeleteAll, so this key survives the wipe.
        PlayerPrefs.SetInt("Reset", 1);
        Application.Quit();
        ShowMenu();
    }

    public void AddPistolAmmo()
    {
        PlayerInfo.instance.AddInventoryItem("Ammo_Pistol", 20, true);
    }

    public void OnClickAddCoins()
    {
        PlayerInfo.instance.AddGold(300);
    }

    public void OnClickLevels()
    {
        PlayerInfo.instance.currentLevel = 4;
        PlayerInfo.instance.currentStage = 11;
    }

    public void OnClickAddDake()
    {
        PlayerInfo.instance.AddDake(300, true);
    }

    public void OnClickFBlife()
    {
        PlayerInfo.instance.fbLife = 1;
    }

    public void OnClickCrash()
    {
        throw new System.Exception("Button press exception");
    }

    /// <summary>
    /// Raises the level by one up to levelCap. It then sets xp and health from that level's entry,
    /// swaps owned weapons for the matching tier, fills their ammo and loads MainMenu.
    /// </summary>
    public void OnClickIncreaseLevel()
    {
        if (PlayerInfo.instance.level < PlayerInfo.instance.levelCap)
        { 
            PlayerInfo.instance.level++;
        }
        // For example, at level 3 xp becomes levels[3].amountNeeded, and current and max health
        // both become levels[3].health.
        PlayerInfo.instance.xp = PlayerInfo.instance.levels[PlayerInfo.instance.level].amountNeeded;
        PlayerInfo.instance.currentHealth = PlayerInfo.instance.levels[PlayerInfo.instance.level].health;
        PlayerInfo.instance.maxHealth = PlayerInfo.instance.levels[PlayerInfo.instance.level].health;


        List<WeaponInfo> _currentWeaponsInventory = new List<WeaponInfo>();
        foreach (KeyValuePair<string, int> pair in PlayerInfo.instance.inventory)
        {
            // Only keys containing "Wep" count, and knives and grenades are skipped, so those
            // survive the swap.
            if (pair.Key.Contains("Wep"))
            {
                if (pair.Key.Contains("Knife"))
                {
                    continue;
                }
                if (pair.Key.Contains("Grenade"))
                {
                    continue;
                }
                // Each weapon key doubles as its WeaponInfo asset path under Resources/Weapons.
                _currentWeaponsInventory.Add(Resources.Load("Weapons/" + pair.Key) as WeaponInfo);
            }

        }
        //remove old weps
        foreach (WeaponInfo _wep in _currentWeaponsInventory)
        {
            // Weapons are collected first and removed afterwards, so the inventory is not changed
            // while it is being enumerated.
            PlayerInfo.instance.RemoveInventoryItem(_wep.myStats.weaponID, 99999, true, true);
        }
        //add new weps
        PlayerInfo.instance.AddInventoryItem("Wep_Pistol_" + (PlayerInfo.instance.level - 1), 1, true);
        // Like the pistol line above, each new ID uses level minus one as its suffix, so level 3
        // grants Wep_Pistol_2 through Wep_Launcher_2.
        PlayerInfo.instance.AddInventoryItem("Wep_Shotgun_" + (PlayerInfo.instance.level - 1), 1, true);
        PlayerInfo.instance.AddInventoryItem("Wep_Assault_" + (PlayerInfo.instance.level - 1), 1, true);
        PlayerInfo.instance.AddInventoryItem("Wep_SMG_" + (PlayerInfo.instance.level - 1), 1, true);
        PlayerInfo.instance.AddInventoryItem("Wep_Pulse_" + (PlayerInfo.instance.level - 1), 1, true);
        PlayerInfo.instance.AddInventoryItem("Wep_Launcher_" + (PlayerInfo.instance.level - 1), 1, true);
        //add maxammo
        _currentWeaponsInventory.Clear();
        // The inventory is scanned again so that ammo goes to the newly added weapons.
        foreach (KeyValuePair<string, int> pair in PlayerInfo.instance.inventory)
        {
            //get all weps
            if (pair.Key.Contains("Wep"))
            {
                if (pair.Key.Contains("Knife"))
                {
                    continue;
                }
                if (pair.Key.Contains("Grenade"))
                {
                    continue;
                }
                WeaponInfo _wep = Resources.Load("Weapons/" + pair.Key) as WeaponInfo;
                _currentWeaponsInventory.Add(_wep);
            }

        }
        //give ammo
        foreach (WeaponInfo _wep in _currentWeaponsInventory)
        {
            // The ammo amount is maxAmmo times the bag's ammoMultiplier, rounded up; for example,
            // 30 × 1.5 gives 45. The same value is passed twice.
            PlayerInfo.instance.AddInventoryItem(_wep.myStats.ammoID, Mathf.CeilToInt(_wep.myStats.maxAmmo * PlayerInfo.instance.myBag.ammoMultiplier) , Mathf.CeilToInt(_wep.myStats.maxAmmo * PlayerInfo.instance.myBag.ammoMultiplier), true);
        }
        SceneManager.LoadScene("MainMenu");
    }

    public void ToggleQuality()
    {
        // Quality has two states, 10 for high and 1 for low; any value other than 10 switches to
        // 10.
        if (PlayerPrefs.GetInt("Quality", 10) == 10)
        {
            PlayerPrefs.SetInt("Quality", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Quality", 10);
        }
        SetQuality();
    }

    public void SetQuality()
    {
        // Writing the key back normalises any stored value other than 10 to 1.
        int _quality = PlayerPrefs.GetInt("Quality", 10);
        if (_quality == 10)
        {
            quality.text = "QUALITY: HIGH";
            PlayerPrefs.SetInt("Quality", 10);

        }
        else
        {
            quality.text = "QUALITY: LOW";
            PlayerPrefs.SetInt("Quality", 1);

        }
    }

}
