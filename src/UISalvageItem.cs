using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One token on the end screen: its name and how many.
/// </summary>
public class UISalvageItem : MonoBehaviour
{
    public Text itemName;
    public Text amount;
    public Image icon;
    public int amt;

    public void SetUp(TokenInfo token, int count)
    {
        amt = count;
        itemName.text = token.name;
        amount.text = "+" + count;
        if (icon)
            icon.sprite = token.icon;
    }
}
