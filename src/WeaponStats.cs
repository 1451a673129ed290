/*
 * A plain [Serializable] class, so it can sit as a field of an asset and be copied whole;
 * SetWeaponStats overwrites one instance in place from another.
 */
using UnityEngine;

/// <summary>
/// A weapon's stats, as its WeaponInfo asset holds them and as the shop shows them.
/// </summary>
[System.Serializable]
public class WeaponStats
{
    public string weaponID = string.Empty;
    public string ammoID = string.Empty;
    public string weaponToken = string.Empty;
    public int level;
    public int cost;
    public int ammoCount;
    public float maxAmmo;
    public float damage;
    public float damageVsBlockers;
    public float critAmount = 1f;
    public int critChance;
    public float range;
    public float explosiveRange;
    public float projectileSpeed;
    public int projectileCount = 1;
    // "single", "burst" or "spread"
    public string fireMode = "single";
    public float fireInterval = 0.2f;
    public float delayTime;
    public int passTrhough;
    public int iconPower;
    public int iconRate;
    public Sprite weaponIcon;
    public Sprite weaponinfo;
    public Sprite weapontitle;
    public Sprite weaponequipInfo;
    public Sprite weaponAlreadyMax;

    /// <summary>
    /// Copies every public field from stats by reflection, so a field added later needs no change
    /// here; the sprites are then shared with stats, not duplicated.
    /// </summary>
    public void SetWeaponStats(WeaponStats stats)
    {
        foreach (var field in typeof(WeaponStats).GetFields())
        {
            field.SetValue(this, field.GetValue(stats));
        }
    }
}
