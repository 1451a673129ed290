using UnityEngine;

/// <summary>
/// The rewarded-ad popup. The ad service is not rebuilt: no ad is ever shown.
/// </summary>
public class AdRewards : MonoBehaviour
{
    public static AdRewards instance;

    public GameObject popup;

    public void Awake()
    {
        instance = this;
    }

    public void HidePopup()
    {
        if (popup)
            popup.SetActive(false);
    }
}
