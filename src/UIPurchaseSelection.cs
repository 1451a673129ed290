/*
 * One row in the shop list. It shows an item's icon and name and keeps its index, so a click can
 * tell UIPurchaseMenu which entry was chosen; the menu calls Selected to swap the row's colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPurchaseSelection : MonoBehaviour
{
    public PurchaseInfo myInfo;

    public Image icon;
    public Text name;

    public GameObject selctionIcon;
    /// <summary>
    /// Position of this entry in the menu's current category list.
    /// </summary>
    public int num;
    public Color deselectColor;
    public Color selectColor;
    public Image buttonImage;

    public void SetUp(PurchaseInfo info, int n)
    {
        num = n;
        myInfo = info;
        icon.sprite = myInfo.icon;
        name.text = myInfo.name;
    }

    public void OnClickSelect()
    {
        MenuSoundManager.instance.PlaySound("ui_button");
        UIPurchaseMenu.instance.SelectedNewItem(num);
    }

    public void Selected(bool sel)
    {
        if (sel)
        {
            buttonImage.color = selectColor;
        }
        else
        {
            buttonImage.color = deselectColor;
        }
    }
}
