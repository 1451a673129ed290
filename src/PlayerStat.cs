/*
 * Holds a checkpoint snapshot. SaveStats reads health from the DestructablePlayerCharacter on this
 * object, and grenades and inventory from PlayerInfo. LoadStats writes them back to both and
 * resets each weapon's ammo from the snapshot's inventory.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's checkpoint snapshot: health, grenades and inventory as they were at the last save.
/// </summary>
public class PlayerStat : MonoBehaviour
{
    float health;
    int grenades;
    Dictionary<string, int> inventory = new Dictionary<string, int>();

    public void SaveStats()
    {
        health = GetComponent<DestructablePlayerCharacter>().myStats.health;
        grenades = PlayerInfo.instance.grenades;
        // Copying the dictionary keeps later changes to PlayerInfo's inventory out of the
        // snapshot.
        inventory = new Dictionary<string, int>(PlayerInfo.instance.inventory);
    }

    public void LoadStats()
    {
        DestructablePlayerCharacter player = GetComponent<DestructablePlayerCharacter>();
        player.myStats.health = health;
        PlayerInfo.instance.currentHealth = health;
        PlayerInfo.instance.grenades = grenades;
        // A fresh copy lets the snapshot be restored again at a later checkpoint load.
        PlayerInfo.instance.inventory = new Dictionary<string, int>(inventory);
        foreach (Weapon w in player.weapons)
        {
            // A weapon whose ammo ID is not in the snapshot keeps its current ammo count.
            if (inventory.ContainsKey(w.myStats.ammoID))
                w.currentAmmoCount = inventory[w.myStats.ammoID];
        }
    }
}
