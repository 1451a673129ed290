using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A resupply on the ready menu: prices what is missing (grenades, one gun's ammo, or all ammo)
/// and grants it once bought.
/// </summary>
public class UIResupplyItem : MonoBehaviour
{
    public enum SupplyType { allAmmo, grenade, ammo }

    public SupplyType supplyType;
    public string gunID = string.Empty;
    public int totalCost;
    public int grenadeCost = 100;
    public int ammoCost = 1;
    public Text cost;

    public void SetUp()
    {
        PlayerInfo p = PlayerInfo.instance;
        if (supplyType == SupplyType.grenade)
        {
            totalCost = Mathf.Max(0, p.myBag.grenadeCount - p.grenades) * grenadeCost;
        }
        else
        {
            int missing = 0;
            foreach (WeaponInfo info in Guns())
            {
                int max = Mathf.CeilToInt(info.myStats.maxAmmo * p.myBag.ammoMultiplier);
                int have = p.inventory.ContainsKey(info.myStats.ammoID) ? p.inventory[info.myStats.ammoID] : 0;
                missing += Mathf.Max(0, max - have);
            }
            totalCost = missing * ammoCost;
        }
        if (cost)
            cost.text = totalCost.ToString();
    }

    // The guns this resupply fills: the one gun, or every held gun.
    System.Collections.Generic.List<WeaponInfo> Guns()
    {
        var guns = new System.Collections.Generic.List<WeaponInfo>();
        foreach (string key in PlayerInfo.instance.inventory.Keys)
        {
            if (supplyType == SupplyType.ammo ? key != gunID : !key.Contains("Wep_") || key.Contains("Knife") || key.Contains("Grenade"))
                continue;
            // On the ready menu each gun has its own row: the all-ammo row does not charge for it again.
            if (supplyType == SupplyType.allAmmo && UILevelReadyMenu.instance && UILevelReadyMenu.instance.resupplyItems.Exists(u => u && u.supplyType == SupplyType.ammo && u.gunID == key))
                continue;
            guns.Add(Resources.Load<WeaponInfo>("Weapons/" + key));
        }
        return guns;
    }

    public void SuccessPurcahse(bool save)
    {
        PlayerInfo p = PlayerInfo.instance;
        if (supplyType == SupplyType.grenade)
        {
            p.grenades = p.myBag.grenadeCount;
        }
        else
        {
            foreach (WeaponInfo info in Guns())
            {
                int max = Mathf.CeilToInt(info.myStats.maxAmmo * p.myBag.ammoMultiplier);
                p.AddInventoryItem(info.myStats.ammoID, max, max);
            }
        }
        if (save)
            p.SavePlayerData(false);
        SetUp();
    }
}
