/*
 * Runs the heal shop. Show opens the panel and fills it. SetHealthVales works out how much health
 * the player's gold can buy and which button or notice to show. OnClickBuy charges gold
 * one-for-one for that amount and refreshes, and SetHealth picks the face and bar sprites from the
 * health fraction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHealthMenu : MonoBehaviour {

	public GameObject healthMenu;
	public Image healthBar;
	public List<Sprite> healthSprites = new List<Sprite>();
	public Image healthHead;
	public List<Sprite> healthHeads = new List<Sprite>();

	public Text healthValue;

	public Text healValue;
	public Text healCost;
	public GameObject buyButton;
	public GameObject notenoughGold;
	public GameObject fullhealth;
	public Color full;
	public Color empty;

	/// <summary>
	/// Health points the current purchase will restore. SetHealthVales sets it and OnClickBuy
	/// spends it, so the shown amount is the amount bought.
	/// </summary>
	int possibleHeal;

	public void Show(){
		MenuSoundManager.instance.PlaySound ("ui_Health");
		healthMenu.gameObject.SetActive (true);
		SetHealth (PlayerInfo.instance.GetHealthPercent ());
		SetHealthVales ();
	}

	public void SetHealthVales(){
		healthValue.text = Mathf.RoundToInt (PlayerInfo.instance.currentHealth).ToString () + "/" + Mathf.RoundToInt (PlayerInfo.instance.maxHealth).ToString();
		// One gold per health point, capped by the gold held: with 30 gold and 72.4 health
		// missing, min(30, 72) = 30.
		possibleHeal = Mathf.Min(PlayerInfo.instance.gold, Mathf.RoundToInt(PlayerInfo.instance.maxHealth - PlayerInfo.instance.currentHealth));
		healValue.text = "+"+possibleHeal.ToString();
		healCost.text = possibleHeal.ToString ();
		// Checks run in order. Full health, then no lives left, both show the full-health notice;
		// next comes no gold; otherwise the buy button shows.
		if (PlayerInfo.instance.currentHealth >= PlayerInfo.instance.maxHealth) {
			fullhealth.SetActive (true);
			notenoughGold.SetActive(false);
			buyButton.SetActive(false);
			healthValue.color = full;
		} else if (PlayerInfo.instance.lives <= 0) {
			fullhealth.SetActive (true);
			notenoughGold.SetActive(false);
			buyButton.SetActive(false);
			healthValue.color = full;
		} else if (PlayerInfo.instance.gold <= 0) {
			fullhealth.SetActive (false);
			notenoughGold.SetActive(true);
			buyButton.SetActive(false);
			healthValue.color = empty;
		} else {
			fullhealth.SetActive (false);
			notenoughGold.SetActive(false);
			buyButton.SetActive(true);
			healthValue.color = empty;
		}
	}

	public void OnClickBuy(){
		if (PlayerInfo.instance.MakePurchaseGold (possibleHeal)) {
			PlayerInfo.instance.AddHealth(possibleHeal);
			SetHealthVales ();
			SetHealth(PlayerInfo.instance.GetHealthPercent());
		}
	}

	public void OnClickBack(){
		healthMenu.gameObject.SetActive (false);
	}

	public void SetHealth(float percent){
		// Negative values clamp to 0. Above 0.66 uses head 0, above 0.35 uses head 1, and anything
		// else uses head 2.
		percent = Mathf.Max (percent, 0);
		if (percent > .66f) {
			healthHead.sprite = healthHeads [0];
		} else if (percent > .35f) {
			healthHead.sprite = healthHeads [1];
		} else {
			healthHead.sprite = healthHeads [2];
		}

		// Turns the fraction into a tenth-step sprite index: 0.5 gives 5.1, so index 5. The added
		// 0.1 stops a float result like 2.9999 from flooring to 2. Full health gives index 10, so
		// the list needs 11 sprites.
		percent *= 10;
		percent += .1f;

		int num = Mathf.FloorToInt (percent);
		healthBar.sprite = healthSprites [num];
	}
}
