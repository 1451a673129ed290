/*
 * Builds and drives the shop. Each category is a PurchaseList; choosing one destroys the current
 * rows, creates a row per entry and selects the first. Selecting a row highlights it and fills the
 * shared UIPurchaseItem panel. Buying acts on the entry at selectedItem and curSelectedP: entries
 * whose key isn't "none" go to PurchaseManager, and the rest are paid with MakePurchaseDake and
 * granted in-game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The wrapper lets the inspector edit a list of lists, which Unity's serializer can't hold
/// directly.
/// </summary>
[System.Serializable]
public class PurchaseList
{
    public List<PurchaseInfo> purchase = new List<PurchaseInfo>();
}

public class UIPurchaseMenu : MonoBehaviour
{
    public static UIPurchaseMenu instance;

    /// <summary>
    /// Indexed by category, with the same index as catButtons.
    /// </summary>
    public List<PurchaseList> lists = new List<PurchaseList>();

    public GameObject menu;

    public Transform listTransform;
    public GameObject listItem;
    /// <summary>
    /// Current category index into lists.
    /// </summary>
    public int selectedItem;
    /// <summary>
    /// Index of the highlighted entry within the current category; it is also the index into
    /// currentitems.
    /// </summary>
    public int curSelectedP;

    public UIPurchaseItem item;

    public bool dakeOnly;
    public Color deselectColor;
    public Color selectColor;

    public List<UnityEngine.GameObject> currentitems = new List<UnityEngine.GameObject>();
    public List<Image> catButtons = new List<Image>();

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// catButtons needs an entry for every category index passed here, or the highlight step
    /// throws.
    /// </summary>
    public void OnClickSelectCatagory(int cat)
    {
        SetUp(cat);

        foreach (Image i in catButtons)
        {
            i.color = deselectColor;
        }
        catButtons[cat].color = selectColor;
    }

    public void OnClickOpenShop()
    {
        menu.SetActive(true);
        // dakeOnly opens category 0, otherwise category 2. The second case needs at least three
        // lists.
        if (dakeOnly)
        {
            OnClickSelectCatagory(0);
        }
        else
        {
            OnClickSelectCatagory(2);
        }
    }

    public void OnClickCloseShop()
    {
        menu.SetActive(false);
        MenuSoundManager.instance.PlaySound("ui_button");
    }

    public void SetUp(int newSelection)
    {
        selectedItem = newSelection;

        // Destroy takes effect at the end of the frame, but the list is cleared at once, so
        // SelectedNewItem only ever sees the new rows.
        foreach (GameObject go in currentitems)
        {
            GameObject.Destroy(go);
        }

        currentitems.Clear();

        for (int i = 0; i < lists[selectedItem].purchase.Count; i++)
        {
            GameObject g = Instantiate(listItem);
            g.transform.SetParent(listTransform);
            g.transform.localScale = new Vector3(1, 1, 1);
            // The row keeps its index i so that its click can report back which entry it is.
            g.GetComponent<UIPurchaseSelection>().SetUp(lists[selectedItem].purchase[i],i);
            currentitems.Add(g);
        }

        // Needs a non-empty category; with no entries, currentitems[0] throws.
        SelectedNewItem(0);
        MenuSoundManager.instance.PlaySound("ui_button");
    }

    public void SelectedNewItem(int num)
    {
        MenuSoundManager.instance.PlaySound("ui_button");
        curSelectedP = num;
        // All rows are cleared first so exactly one stays highlighted.
        foreach (GameObject go in currentitems)
        {
            go.GetComponent<UIPurchaseSelection>().Selected(false);
        }

        currentitems[num].GetComponent<UIPurchaseSelection>().Selected(true);
        item.SetUp(lists[selectedItem].purchase[num]);
    }

    public void OnClickPurchaseItem()
    {
        MenuSoundManager.instance.PlaySound("ui_button");

        // A key of "none" marks an item bought with in-game currency rather than through
        // PurchaseManager.
        if (lists[selectedItem].purchase[curSelectedP].key != "none")
        {
            PurchaseManager.instance.BuyItem(lists[selectedItem].purchase[curSelectedP].key);

            AnalyticsManager.instance.SendAttemptIAP(lists[selectedItem].purchase[curSelectedP].key);
        }
        else
        {
           // When the key is "none", items other than Coins, Parts and Day Boost do nothing.
           switch(lists[selectedItem].purchase[curSelectedP].item)
            {
                case "Coins":
                    // cost is truncated to int, so 2.9 charges 2. Nothing is granted unless
                    // MakePurchaseDake returns true.
                    if (PlayerInfo.instance.MakePurchaseDake((int)lists[selectedItem].purchase[curSelectedP].cost))
                    {

                        // This tier mapping matches UIPurchaseItem's display, so the amount shown
                        // is the amount granted.
                        switch (lists[selectedItem].purchase[curSelectedP].amount)
                        {
                            case 1:
                                PlayerInfo.instance.AddGold(PlayerInfo.instance.levels[PlayerInfo.instance.level].coinOne);
                                break;
                            case 2:
                                PlayerInfo.instance.AddGold(PlayerInfo.instance.levels[PlayerInfo.instance.level].coinTwo);
                                break;
                            case 3:
                                PlayerInfo.instance.AddGold(PlayerInfo.instance.levels[PlayerInfo.instance.level].coinThree);
                                break;
                            case 4:
                                PlayerInfo.instance.AddGold(PlayerInfo.instance.levels[PlayerInfo.instance.level].coinFour);
                                break;
                        }
                        WeaponInfoMenu.instance.CheckWeapons();
                    }
                    break;

                case "Parts":
                    if (PlayerInfo.instance.MakePurchaseDake((int)lists[selectedItem].purchase[curSelectedP].cost))
                    {

                        // A tier outside 1–6 leaves amount at 0, and the salvage screen still
                        // opens with it.
                        int amount = 0;
                        switch (lists[selectedItem].purchase[curSelectedP].amount)
                        {
                            case 1:
                                amount = PlayerInfo.instance.levels[PlayerInfo.instance.level].parts1;
                                break;
                            case 2:
                                amount = PlayerInfo.instance.levels[PlayerInfo.instance.level].parts2;
                                break;
                            case 3:
                                amount = PlayerInfo.instance.levels[PlayerInfo.instance.level].parts3;
                                break;
                            case 4:
                                amount = PlayerInfo.instance.levels[PlayerInfo.instance.level].parts4;
                                break;
                            case 5:
                                amount = PlayerInfo.instance.levels[PlayerInfo.instance.level].parts5;
                                break;
                            case 6:
                                amount = PlayerInfo.instance.levels[PlayerInfo.instance.level].parts6;
                                break;
                        }

                        UIEndGameSalvage.instance.SetUp(amount, true);
                        UIEndGameSalvage.instance.ShowMenu(true);
                        WeaponInfoMenu.instance.CheckWeapons();
                    }
                    break;


                case "Day Boost":
                    if (PlayerInfo.instance.MakePurchaseDake((int)lists[selectedItem].purchase[curSelectedP].cost))
                    {
                        // For Day Boost, amount is passed straight to AddBuff rather than treated
                        // as a tier.
                        PlayerInfo.instance.AddBuff(lists[selectedItem].purchase[curSelectedP].amount);
                    }
                    break;
            }
        }
    }
}
