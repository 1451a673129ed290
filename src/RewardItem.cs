using UnityEngine;

/// <summary>
/// One reward of the ad crate: what it is, how much, and what it drops.
/// </summary>
[System.Serializable]
public class RewardItem
{
    public string item = string.Empty;
    public int amount;
    public GameObject dropItem;
}
