/*
 * Runs the weapon shop: six weapon kinds, each a list of tier prefabs, with each kind's owned tier
 * stored in PlayerPrefs as Weapon_N_Level and -1 meaning none. OnClickWeapon reads that level and
 * fills the detail panel through SetUpUI for a tier still to buy, or SetUpUIFull when maxed,
 * leaving the chosen stats in currentSelectedWeapon. OnClickToggleShop swaps the panel between gun
 * and ammo views, and OnClickBuy charges the PlayerPrefs coin balance for whichever view is
 * showing, then updates the level, inventory and panel. On Start, CheckWeapons shows upgrade
 * badges on the weapon buttons, bag and store icons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WeaponInfoMenu:MonoBehaviour
{
    public static WeaponInfoMenu instance;

    public GameObject shopPanel;
    public GameObject panel;
    public Text coinText;

    public Image weaponIcon;
    public Image weaponInfo;
    public Image weaponEquip;
    public Image weaponCostTitle;
    public Image weaponTitle;
    public Text cost;
    public Sprite notEquipped;

    public Sprite powericonOn;
    public Sprite powericonoff;
    public Sprite rofIconOn;
    public Sprite rofIconOff;

    public List<Image> powerIcons = new List<Image>();
    public List<Image> rofIcons = new List<Image>();

    /// <summary>
    /// Tier prefabs per kind: index i holds the tier matching stored level i, so index 0 is the
    /// first tier bought.
    /// </summary>
    public List<GameObject> pistols = new List<GameObject>();
    public List<GameObject> rifles = new List<GameObject>();
    public List<GameObject> shotguns = new List<GameObject>();
    public List<GameObject> smgs = new List<GameObject>();
    public List<GameObject> pulses = new List<GameObject>();
    public List<GameObject> launchers = new List<GameObject>();

    //Ammo stuffs
    public WeaponStats currentSelectedWeapon;
    /// <summary>
    /// Index 0 to 5 of the weapon kind last opened; it picks the case in OnClickWeapon, the
    /// Weapon_N_Level key and the entry in ammoInfoIcons and ammoIcon.
    /// </summary>
    public int currentWeaponNumber;

    public GameObject moneyItem;
    public GameObject infoObject;
    public GameObject alreadyUp;
    public GameObject maxObject;
    public GameObject buyObject;
    public Sprite gunsOn;
    public Sprite ammoOn;
    public Image buttonToggle;
   
    public Image ammoInfo;
    /// <summary>
    /// True while the detail panel shows the ammo view; OnClickBuy and OnClickToggleShop branch on
    /// it.
    /// </summary>
    public bool onAmmoSelection;
    public GameObject gunInfoPanel;
    public GameObject ammoInfoPanel;
    public List<Sprite> ammoInfoIcons = new List<Sprite>();
    public List<Sprite> ammoIcon = new List<Sprite>();
    public Image ammoIconImage;
    public Text ammoCount;

    public List<GameObject> storeIcons = new List<GameObject>();

    //bag Stuffs
    public GameObject bagIcon;
    /// <summary>
    /// Parallel to weaponNames: entry i is shown when the name at the same index has an upgrade.
    /// </summary>
    public List<GameObject> weaponButtons = new List<GameObject>();
    public List<string> weaponNames = new List<string>();
    public void Awake()
    {
        // The last Awake to run is the one other scripts reach through instance.
        instance = this;
    }
    public void Start()
    {
        // Start runs after every active scene object's Awake has run.
        CheckWeapons();
    }
    public void CheckWeapons()
    {
        bool hasAUpgrade = false;
        for (int i = 0; i < weaponButtons.Count; i++)
        {
            if (weaponButtons[i] != null)
            {
                if (UIWeaponUpgrade.instance.HasUpgrade(weaponNames[i]))
                {
                    if (weaponButtons[i] != null)
                    {
                        weaponButtons[i].SetActive(true);
                        hasAUpgrade = true;
                    }
                }
                else
                {
                    if (weaponButtons[i] != null)
                    {
                        weaponButtons[i].SetActive(false);
                    }
                }
            }
        }
        // The bag counts as an upgrade too, so the store icons light up if either a weapon or the
        // bag has one.
        if (UIBagMenu.instance.HasUpgrade())
        {
            hasAUpgrade = true;
            bagIcon.SetActive(true);
        }
        else
        {
            bagIcon.SetActive(false);
        }
        // The store icons share one state: all on when anything had an upgrade, all off otherwise.
        if (hasAUpgrade)
        {
            foreach(GameObject game in storeIcons)
            {
                game.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject game in storeIcons)
            {
                game.SetActive(false);
            }
        }
    }
    public void OnClickWeapon(int weaponSelected)
    {
        currentWeaponNumber = weaponSelected;
        MenuSoundManager.instance.PlaySound("ui_button");
        // Stored level -1, the default when the key is missing, means not owned: tier 0 is offered
        // and has is false. Levels 0 and 1 offer the next tier, with the owned one giving the
        // equipped sprite, and level 2 or more goes to the maxed view. For example, level 1 offers
        // tier 2 with tier 1 owned. Cases 1 to 5 repeat this for their own list and key.
        switch (weaponSelected)
        {
            case 0:
                if (PlayerPrefs.GetInt("Weapon_0_Level", -1) == -1)
                {
                    SetUpUI(pistols[0],false, pistols[0]);
                }
                else if (PlayerPrefs.GetInt("Weapon_0_Level", 0) + 1 < 3)
                {
                    SetUpUI(pistols[PlayerPrefs.GetInt("Weapon_0_Level", 0) + 1], true, pistols[PlayerPrefs.GetInt("Weapon_0_Level", 0)]);
                }
                else
                {
                    SetUpUIFull(pistols[PlayerPrefs.GetInt("Weapon_0_Level", 0)],true, pistols[PlayerPrefs.GetInt("Weapon_0_Level", 0)]);
                }
                break;
            case 1:
                if (PlayerPrefs.GetInt("Weapon_1_Level", -1) == -1)
                {
                    SetUpUI(rifles[0], false, rifles[PlayerPrefs.GetInt("Weapon_1_Level", 0)]);
                }
                else if (PlayerPrefs.GetInt("Weapon_1_Level", 0) + 1 < 3)
                {
                    SetUpUI(rifles[PlayerPrefs.GetInt("Weapon_1_Level", 0) + 1], true, rifles[PlayerPrefs.GetInt("Weapon_1_Level", 0)]);
                }
                else
                {
                    SetUpUIFull(rifles[PlayerPrefs.GetInt("Weapon_1_Level", 0)],true, rifles[PlayerPrefs.GetInt("Weapon_1_Level", 0)]);
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("Weapon_2_Level", -1) == -1)
                {
                    SetUpUI(shotguns[0], false, shotguns[PlayerPrefs.GetInt("Weapon_2_Level", 0)]);
                }
                else if (PlayerPrefs.GetInt("Weapon_2_Level", 0) + 1 < 3)
                {
                    SetUpUI(shotguns[PlayerPrefs.GetInt("Weapon_2_Level", 0) + 1], true, shotguns[PlayerPrefs.GetInt("Weapon_2_Level", 0)]);
                }
                else
                {
                    SetUpUIFull(shotguns[PlayerPrefs.GetInt("Weapon_2_Level", 0)],true, shotguns[PlayerPrefs.GetInt("Weapon_2_Level", 0)]);
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("Weapon_3_Level", -1) == -1)
                {
                    SetUpUI(smgs[0], false, smgs[PlayerPrefs.GetInt("Weapon_3_Level", 0)]);
                }
                else if (PlayerPrefs.GetInt("Weapon_3_Level", 0) + 1 < 3)
                {
                    SetUpUI(smgs[PlayerPrefs.GetInt("Weapon_3_Level", 0) + 1], true, smgs[PlayerPrefs.GetInt("Weapon_3_Level", 0)]);
                }
                else
                {
                    SetUpUIFull(smgs[PlayerPrefs.GetInt("Weapon_3_Level", 0)],true, smgs[PlayerPrefs.GetInt("Weapon_3_Level", 0)]);
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("Weapon_4_Level", -1) == -1)
                {
                    SetUpUI(pulses[0], false, pulses[PlayerPrefs.GetInt("Weapon_4_Level", 0)]);
                }
                else if (PlayerPrefs.GetInt("Weapon_4_Level", 0) + 1 < 3)
                {
                    SetUpUI(pulses[PlayerPrefs.GetInt("Weapon_4_Level", 0) + 1], true, pulses[PlayerPrefs.GetInt("Weapon_4_Level", 0)]);
                }
                else
                {
                    SetUpUIFull(pulses[PlayerPrefs.GetInt("Weapon_4_Level", 0)],true, pulses[PlayerPrefs.GetInt("Weapon_4_Level", 0)]);
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("Weapon_5_Level", -1) == -1)
                {
                    SetUpUI(launchers[0], false, launchers[PlayerPrefs.GetInt("Weapon_5_Level", 0)]);
                }
                else if (PlayerPrefs.GetInt("Weapon_5_Level", 0) + 1 < 3)
                {
                    SetUpUI(launchers[PlayerPrefs.GetInt("Weapon_5_Level", 0) + 1], true, launchers[PlayerPrefs.GetInt("Weapon_5_Level", 0)]);
                }
                else
                {
                    SetUpUIFull(launchers[PlayerPrefs.GetInt("Weapon_5_Level", 0)],true, launchers[PlayerPrefs.GetInt("Weapon_5_Level", 0)]);
                }
                break;
        }
    }
    /// <summary>
    /// offered is the level on offer, used for stats, price and cost title; owned is the level held,
    /// used only for the equipped sprite, which has replaces with notEquipped when false.
    /// </summary>
    private void SetUpUI(GameObject offered, bool has, GameObject owned)
    {
        // currentSelectedWeapon keeps the offered tier's stats, so OnClickBuy charges its cost and
        // the ammo view uses its ammo fields.
        WeaponStats w = offered.GetComponent<Weapon>().myStats;
        currentSelectedWeapon = w;
        weaponInfo.sprite = w.weaponinfo;
        weaponIcon.sprite = w.weaponIcon;
        weaponEquip.sprite = owned.GetComponent<Weapon>().myStats.weaponequipInfo;
        weaponTitle.sprite = w.weapontitle;
        // The cost title shows the offered tier's equip sprite, while weaponEquip shows the owned
        // tier's.
        weaponCostTitle.sprite = w.weaponequipInfo;
        alreadyUp.GetComponent<Image>().sprite = w.weaponAlreadyMax;
        cost.text = w.cost.ToString();
        if (!has)
        {
            weaponEquip.sprite = notEquipped;
        }
        // Buy state: the price, info and buy controls are on, and the max badge and
        // already-upgraded marker are off.
        moneyItem.SetActive(true);
        infoObject.SetActive(true);
        maxObject.SetActive(false);
        buyObject.SetActive(true);
        alreadyUp.SetActive(false);
        // Lights the first iconPower power icons and the first iconRate rate icons; iconPower 3
        // over five icons lights indices 0 to 2. rofIcons is indexed by the same counter, so it
        // needs at least as many entries as powerIcons.
        for (int i = 0; i < powerIcons.Count; i++)
        {
            if (i <= w.iconPower - 1)
            {
                powerIcons[i].sprite = powericonOn;
            }
            else
            {
                powerIcons[i].sprite = powericonoff;
            }
            if (i <= w.iconRate - 1)
            {
                rofIcons[i].sprite = rofIconOn;
            }
            else
            {
                rofIcons[i].sprite = rofIconOff;
            }
        }
        panel.SetActive(true);
    }
    /// <summary>
    /// Same fill as SetUpUI but for the highest tier: the purchase controls are hidden and the max
    /// and already-upgraded markers shown. currentSelectedWeapon is still set, so the ammo view
    /// works.
    /// </summary>
    private void SetUpUIFull(GameObject offered, bool has, GameObject owned)
    {
        WeaponStats w = offered.GetComponent<Weapon>().myStats;
        currentSelectedWeapon = w;
        weaponInfo.sprite = w.weaponinfo;
        weaponIcon.sprite = w.weaponIcon;
        weaponEquip.sprite = owned.GetComponent<Weapon>().myStats.weaponequipInfo;
        weaponTitle.sprite = w.weapontitle;
        weaponCostTitle.sprite = w.weaponequipInfo;
        alreadyUp.GetComponent<Image>().sprite = w.weaponAlreadyMax;
        cost.text = w.cost.ToString();
        if (!has)
        {
            weaponEquip.sprite = notEquipped;
        }
        moneyItem.SetActive(false);
        infoObject.SetActive(false);
        maxObject.SetActive(true);
        buyObject.SetActive(false);
        alreadyUp.SetActive(true);
        for (int i = 0; i < powerIcons.Count; i++)
        {
            if (i <= w.iconPower - 1)
            {
                powerIcons[i].sprite = powericonOn;
            }
            else
            {
                powerIcons[i].sprite = powericonoff;
            }
            if (i <= w.iconRate - 1)
            {
                rofIcons[i].sprite = rofIconOn;
            }
            else
            {
                rofIcons[i].sprite = rofIconOff;
            }
        }
        panel.SetActive(true);
    }
    public void OnClickBack()
    {
        MenuSoundManager.instance.PlaySound("ui_back");
        panel.SetActive(false);
    }
    public void OnClickBackShop()
    {
        MenuSoundManager.instance.PlaySound("ui_back");
        // In ammo view, toggling first restores the gun view, which reopens the panel through
        // OnClickWeapon; the panel is closed after that, so the next open starts in gun view. With
        // the panel closed, the whole shop closes.
        if (panel.activeSelf)
        {
            if (onAmmoSelection)
            {
                buyObject.SetActive(true);
                OnClickToggleShop();
            }
            panel.SetActive(false);
        }
        else
        {
            shopPanel.SetActive(false);
        }
    }
    public void OpenShop()
    {
        MenuSoundManager.instance.PlaySound("ui_store");
        shopPanel.SetActive(true);
        UpdateCoins();
    }
    public void UpdateCoins()
    {
        // Shows the PlayerPrefs coin balance, or 0 when none is stored.
        coinText.text = PlayerPrefs.GetInt("Coins", 0).ToString();
    }
    public void OnClickOpenShopToCoins()
    {
        MenuSoundManager.instance.PlaySound("ui_store");
        shopPanel.SetActive(true);
        UIPurchaseMenu.instance.OnClickOpenShop();
        UIPurchaseMenu.instance.OnClickSelectCatagory(1);
    }
    public void OnClickToggleShop()
    {
        // Ammo to gun view: the controls are swapped back and OnClickWeapon rebuilds the buy or
        // max state that the ammo view overwrote.
        if (onAmmoSelection)
        {
            ammoCount.gameObject.SetActive(false);
            weaponEquip.gameObject.SetActive(true);
            onAmmoSelection = false;
            buttonToggle.sprite = gunsOn;
            gunInfoPanel.SetActive(true);
            ammoInfoPanel.SetActive(false);
            weaponIcon.gameObject.SetActive(true);
            ammoIconImage.gameObject.SetActive(false);
            buyObject.SetActive(true);
            OnClickWeapon(currentWeaponNumber);
        }
        else
        {
            // Gun to ammo view: buying stays available even for a maxed weapon because maxObject
            // is hidden. The count comes from the inventory entry for the selected tier's ammoID,
            // or its default when missing.
            buyObject.SetActive(true);
            onAmmoSelection = true;
            buttonToggle.sprite = ammoOn;
            ammoInfo.sprite = ammoInfoIcons[currentWeaponNumber];
            ammoCount.gameObject.SetActive(true);
            weaponEquip.gameObject.SetActive(false);
            ammoCount.text = "Current Ammo: " + PlayerInfo.instance.inventory.GetValueOrDefault(currentSelectedWeapon.ammoID);
            gunInfoPanel.SetActive(false);
            ammoInfoPanel.SetActive(true);
            maxObject.SetActive(false);
            weaponIcon.gameObject.SetActive(false);
            ammoIconImage.gameObject.SetActive(true);
            ammoIconImage.sprite = ammoIcon[currentWeaponNumber];
        }
    }
    public void OnClickBuy()
    {
        if (!onAmmoSelection)
        {
            int coins = PlayerPrefs.GetInt("Coins", 0);
            // Weapon purchase needs coins at least equal to the offered tier's cost; with 500
            // coins and cost 200, 300 remain.
            if (coins >= currentSelectedWeapon.cost)
            {

                MenuSoundManager.instance.PlaySound("ui_store");
                coins -= currentSelectedWeapon.cost;
                // The level steps from -1 (none stored) to 0 on the first purchase, then 1, then
                // 2, matching the tier index just bought.
                PlayerPrefs.SetInt("Weapon_" + currentWeaponNumber + "_Level", PlayerPrefs.GetInt("Weapon_" + currentWeaponNumber + "_Level", -1) + 1);
                PlayerPrefs.SetInt("Coins", coins);
                // The bought tier takes the place of the kind's tier before it (e.g. Wep_Pistol_).
                string kind = currentSelectedWeapon.weaponID.Substring(0, currentSelectedWeapon.weaponID.LastIndexOf('_') + 1);
                // The keys are copied into a new list first, so the inventory can change while the
                // loop runs; a Dictionary throws if it is modified while its live Keys are
                // enumerated.
                foreach (string id in new List<string>(PlayerInfo.instance.inventory.Keys))
                    if (id.StartsWith(kind)) PlayerInfo.instance.RemoveInventoryItem(id, 1, false, true);
                PlayerInfo.instance.AddInventoryItem(currentSelectedWeapon.weaponID, 1, true);
                UpdateCoins();
                // Reopening the same weapon shows the next tier, or the maxed view after the last.
                OnClickWeapon(currentWeaponNumber);
            }
        }
        else
        {
            int coins = PlayerPrefs.GetInt("Coins", 0);
            // Ammo purchase: the price in coins equals ammoCount, the amount granted, so ammoCount
            // 30 costs 30 coins and adds 30 to the ammo entry.
            if (coins >= currentSelectedWeapon.ammoCount)
            {
                Debug.Log("bought ammo");
                coins -= currentSelectedWeapon.ammoCount;
                PlayerPrefs.SetInt("Coins", coins);
                MenuSoundManager.instance.PlaySound("ui_store");
                PlayerInfo.instance.AddInventoryItem(currentSelectedWeapon.ammoID, currentSelectedWeapon.ammoCount, true);
                ammoCount.text = "Current Ammo: " + PlayerInfo.instance.inventory[currentSelectedWeapon.ammoID];
                UpdateCoins();
            }
        }
    }
    public void OnClickBuyDake()
    {
        // Opens the shop, then the in-app purchase view on purchase category 0.
        OpenShop();
        UIIAP.instance.OnClickShow();
        UIPurchaseMenu.instance.OnClickSelectCatagory(0);
    }
}
