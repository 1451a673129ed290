/*
 * Offers to refill a life for Dake. Update reprices the refill each frame from how much of the
 * charge time is left, and OnClickBuy pays, adds a life and closes the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILifeRegen : MonoBehaviour {

	public static UILifeRegen instance;

	public GameObject menu;
	public Text cost;
	public int curCost;

	public Text playerDake;

	public void Awake(){
		instance = this;
	}

	public void SetUp(){
		menu.SetActive (true);
	}

	public void Update(){
		// The cost is the fraction of lifeChargetime still to go, scaled to 60. With float values
		// of 600 and 150 seconds, ceil(450 / 600 × 60) = 45.
		curCost = Mathf.CeilToInt((PlayerInfo.instance.lifeChargetime -  PlayerInfo.instance.CheckLivesSeconds ()) / PlayerInfo.instance.lifeChargetime * 60);
		cost.text = curCost.ToString ();
		if (playerDake) {
			playerDake.text = PlayerInfo.instance.dake.ToString ();

		}
	}

	public void OnClickBuy(){
		if (PlayerInfo.instance.MakePurchaseDake (curCost)) {
			PlayerInfo.instance.AddLife (false);
			OnClickBack ();
		}
	}

	public void OnClickBack(){
		menu.SetActive (false);
	}

	public void OnClickShop(){
		UIPurchaseMenu.instance.OnClickOpenShop ();
	}

	public void OnClickRequest(){
		FBholder.instance.OnClickFacebook ();
	}

}
