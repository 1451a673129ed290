using UnityEngine;

/// <summary>
/// The bag upgrade: there is one while a bigger bag than the held one exists.
/// </summary>
public class UIBagMenu : MonoBehaviour
{
    public static UIBagMenu instance;

    public void Awake()
    {
        instance = this;
    }

    public bool HasUpgrade()
    {
        foreach (var pair in PlayerInfo.instance.inventory)
        {
            int tier;
            if (pair.Key.StartsWith("Bag_") && int.TryParse(pair.Key.Substring(4), out tier))
                return Resources.Load<BagInfo>("Bag/Bag_" + (tier + 1)) != null;
        }
        return false;
    }
}
