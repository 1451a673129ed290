using UnityEngine;

/// <summary>
/// A bag: how much ammo (times each weapon's max) and how many grenades the player can carry.
/// </summary>
public class BagInfo : ScriptableObject
{
    public float ammoMultiplier = 1f;
    public int grenadeCount;
}
