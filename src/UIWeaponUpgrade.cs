using UnityEngine;

/// <summary>
/// Upgrade badges: a held weapon has an upgrade when its next tier exists and the coins cover it.
/// </summary>
public class UIWeaponUpgrade : MonoBehaviour
{
    public static UIWeaponUpgrade instance;

    public void Awake()
    {
        instance = this;
    }

    public bool HasUpgrade(string weaponName)
    {
        foreach (var pair in PlayerInfo.instance.inventory)
        {
            string prefix = "Wep_" + weaponName + "_";
            int tier;
            if (!pair.Key.StartsWith(prefix) || !int.TryParse(pair.Key.Substring(prefix.Length), out tier))
                continue;
            WeaponInfo next = Resources.Load<WeaponInfo>("Weapons/" + prefix + (tier + 1));
            return next != null && PlayerInfo.instance.gold >= next.myStats.cost;
        }
        return false;
    }
}
