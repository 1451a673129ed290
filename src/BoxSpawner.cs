using UnityEngine;

/// <summary>
/// Chooses what ammo a crate or coffin drops: the weapon whose ammo the player lacks most.
/// </summary>
public class BoxSpawner : MonoBehaviour
{
    public static BoxSpawner instance;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// An index below count, weighted by how much of each held weapon's ammo is missing.
    /// </summary>
    public int GetAmmoAmount(int count)
    {
        DestructablePlayerCharacter player = UIManager.instance.playerController;
        int n = Mathf.Min(count, player.weapons.Count);
        float[] missing = new float[n];
        float total = 0;
        for (int i = 0; i < n; i++)
        {
            WeaponStats stats = player.weapons[i].myStats;
            float max = stats.maxAmmo * player.myBag.ammoMultiplier;
            int have = PlayerInfo.instance.inventory.ContainsKey(stats.ammoID) ? PlayerInfo.instance.inventory[stats.ammoID] : 0;
            missing[i] = Mathf.Max(0, 1f - have / Mathf.Max(1f, max));
            total += missing[i];
        }
        if (total <= 0)
            return Random.Range(0, Mathf.Max(1, n));
        float pick = Random.Range(0f, total);
        for (int i = 0; i < n; i++)
        {
            if (pick < missing[i])
                return i;
            pick -= missing[i];
        }
        return n - 1;
    }
}
