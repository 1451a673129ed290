using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the player salvaged on the stage: tokens, and the coins for the stage's end.
/// </summary>
public class UISalvage : MonoBehaviour
{
    public static UISalvage instance;

    public int tokensColleted;
    public int coinsCollected;
    public Text tokenText;

    public void Awake()
    {
        instance = this;
    }

    public void AddTokens(int amount)
    {
        tokensColleted += amount;
        if (tokenText)
            tokenText.text = tokensColleted.ToString();
    }
}
