using UnityEngine;

/// <summary>
/// How much ammo a crate or coffin drops, once it has picked the ammo that the player lacks most.
/// </summary>
public class BoxSpawner : MonoBehaviour
{
    public static BoxSpawner instance;

    // The share of the missing ammo that one crate gives back.
    public float ammoShare = 0.5f;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// For example, 21 rounds missing give 11; at least one round is always given.
    /// </summary>
    public int GetAmmoAmount(int missing)
    {
        return Mathf.Max(1, Mathf.CeilToInt(missing * ammoShare));
    }
}
