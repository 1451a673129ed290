/*
 * Runs a grenade shop panel where the player buys one grenade at a time for gold, up to the bag's
 * grenade capacity. Each successful purchase reruns SetUp, so the count and the buy/max state
 * refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGrenade : MonoBehaviour {
	public GameObject menu;
	public Text currentCount;
	public Text cost;
	public GameObject buyObj;
	public GameObject cannotAfford;
	public GameObject max;

	/// <summary>
	/// Fixed gold price per grenade. SetUp shows it and OnClickBuy charges it.
	/// </summary>
	int gCost = 100;

	public void SetUp(){
		menu.SetActive (true);
		currentCount.text = PlayerInfo.instance.grenades.ToString () + "/" + PlayerInfo.instance.myBag.grenadeCount.ToString ();
		cost.text = gCost.ToString ();
		// An exact match such as 3/3 hides the buy button and shows the max marker. Any other
		// count shows the buy button.
		if (PlayerInfo.instance.grenades == PlayerInfo.instance.myBag.grenadeCount) {
			max.SetActive (true);
			buyObj.SetActive (false);
		} else {
			max.SetActive (false);
			buyObj.SetActive (true);
		}

	}

	public void OnClickBuy(){
		if (PlayerInfo.instance.MakePurchaseGold (gCost)) {
			PlayerInfo.instance.grenades++;
			SetUp ();
		} else {
			Debug.Log ("N");
			MainMenuController.instance.ShowCoinWarning ();
		}
	}

	public void OnClickBack(){
		menu.SetActive (false);
	}
}
