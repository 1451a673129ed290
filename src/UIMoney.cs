/*
 * Shows the player's gold and dake balances from PlayerInfo, with commas added. It runs once in
 * Start and again whenever UpdateCurrency is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class UIMoney : MonoBehaviour 
{
    public static UIMoney instance;
    public Text gold, dake;

    public List<Text> otherGold = new List<Text>();
    public void Awake()
    {
        instance = this;
    }
    public void Start()
    {
        UpdateCurrency();
    }

    public void UpdateCurrency()
    {
       
        // Unity's null check on the Text. otherGold is refreshed only when gold is assigned.
        if (gold)
        {
            gold.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.gold);

            foreach (Text t in otherGold)
            {
                t.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.gold);
            }
        }

        if (dake)
        {
            dake.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.dake);
        }
    }
}
