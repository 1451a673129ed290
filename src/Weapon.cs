using UnityEngine;

/// <summary>
/// A weapon that a character holds: its stats, its ammo, what it fires and how it looks.
/// </summary>
public class Weapon : MonoBehaviour
{
    public enum WeaponType { ranged, melee }

    public WeaponType type;
    public WeaponStats myStats = new WeaponStats();
    public int currentAmmoCount;
    public GameObject projectile;
    public UnitSoundManager.UnitSoundType soundType = UnitSoundManager.UnitSoundType.weapon;
    public Sprite weapon;
    public Sprite weaponHud;
}
