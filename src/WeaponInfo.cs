/*
 * Asset pairing a weapon name with its stats and prefab.
 */
using UnityEngine;

public class WeaponInfo : ScriptableObject
{
    public string weaponName;
    public WeaponStats myStats;
    public GameObject myPrefab;
}
