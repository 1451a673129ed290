/*
 * Fills the shop's detail panel from one PurchaseInfo: icon, type, name, description, cost and
 * amount, with the cost coloured by currency. For coin and parts items the stored amount is a tier
 * number, which is replaced with the current level's real quantity before display. The buy button
 * and the already-owned marker are reset on every call because the panel is reused for each
 * selection. They are then switched if the starter pack is already owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPurchaseItem : MonoBehaviour
{
    public PurchaseInfo myInfo;

    public Image icon;
    public Text itemType;
    public Text amount;
    public Text itemame;
    public Text description;
    public Text cost;
    public GameObject dake;
    public Color money;
    public Color dakec;

    public GameObject button;
    public GameObject alreadyown;

    public void SetUp(PurchaseInfo info)
    {
        myInfo = info;
        icon.sprite = myInfo.icon;
        itemType.text = myInfo.item;

        // Only the exact string "Dake" shows the dake marker and the dakec colour. Any other
        // currency uses the money colour.
        if (info.currency == "Dake")
        {
            dake.SetActive(true);
            cost.color = dakec;
        }
        else
        {
            dake.SetActive(false);
            cost.color = money;
        }

        // The raw amount is the default. For Coins and Parts it is replaced below, while a tier
        // outside 1–4 or 1–6 keeps this raw number.
        amount.text = PlayerInfo.instance.GetCommas(myInfo.amount);

        if (myInfo.item == "Coins")
        {
            // Example: a Coins entry with amount 3 at level 5 shows levels[5].coinThree, formatted
            // by GetCommas.
            switch (myInfo.amount)
            {
                case 1:
                    amount.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.levels[PlayerInfo.instance.level].coinOne);
                    break;
                case 2:
                    amount.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.levels[PlayerInfo.instance.level].coinTwo);
                    break;
                case 3:
                    amount.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.levels[PlayerInfo.instance.level].coinThree);
                    break;
                case 4:
                    amount.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.levels[PlayerInfo.instance.level].coinFour);
                    break;
            }
        }

        if (myInfo.item == "Parts")
        {
            switch (myInfo.amount)
            {
                case 1:
                    amount.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.levels[PlayerInfo.instance.level].parts1);
                    break;
                case 2:
                    amount.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.levels[PlayerInfo.instance.level].parts2);
                    break;
                case 3:
                    amount.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.levels[PlayerInfo.instance.level].parts3);
                    break;
                case 4:
                    amount.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.levels[PlayerInfo.instance.level].parts4);
                    break;
                case 5:
                    amount.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.levels[PlayerInfo.instance.level].parts5);
                    break;
                case 6:
                    amount.text = PlayerInfo.instance.GetCommas(PlayerInfo.instance.levels[PlayerInfo.instance.level].parts6);
                    break;
            }
        }

        // Both objects are optional and checked with Unity's null test. They are reset here so a
        // previous Starter Pack selection doesn't leave the button hidden.
        if (alreadyown)
        {
            alreadyown.SetActive(false);
        }

        if (button)
        {
            button.SetActive(true);
        }

        if (myInfo.item == "Starter Pack")
        {
            if (PlayerInfo.instance.hasStarterPack)
            {
                if (button)
                {
                    button.SetActive(false);
                }
                if (alreadyown)
                {
                    alreadyown.SetActive(true);
                }
            }
            else
            {
                if (button)
                {
                    button.SetActive(true);
                }
                if (alreadyown)
                {
                    alreadyown.SetActive(false);
                }
            }
        }

        itemame.text = myInfo.name;
        description.text = myInfo.description;
        cost.text = myInfo.costString;
    }
}
