using UnityEngine;

/// <summary>
/// An item of the store: what it gives and what it costs, in dake or in real money (by its key).
/// </summary>
[System.Serializable]
public class PurchaseInfo
{
    public string key = string.Empty;
    public string name = string.Empty;
    public string description = string.Empty;
    public string item = string.Empty;
    public string currency = string.Empty;
    public string costString = string.Empty;
    public float cost;
    public int amount;
    public Sprite icon;
}
