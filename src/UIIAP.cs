/*
 * Opens the paid-currency store and relays purchases. OnClickBuy sends the store id at a list
 * index to PurchaseManager, and PurchaseSuccess credits the Dake amount at the same index, so both
 * calls must use matching positions in iaps.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DakePuchase{
	public string id;
	public int amount;
}
public class UIIAP : MonoBehaviour {
	public static UIIAP instance;

	public void Awake(){
		instance = this;
	}

	public GameObject menu;
	public List<DakePuchase> iaps = new List<DakePuchase>();
	public string test;

	public void OnClickShow(){
		MenuSoundManager.instance.PlaySound ("ui_store");
		menu.SetActive (true);
	}

	public void OnClickClose(){
		MenuSoundManager.instance.PlaySound ("ui_back");
		menu.SetActive (false);
	}

	// Dake costs real money: the store grants it once the purchase is paid.
	public void OnClickBuy(int num){
		PurchaseManager.instance.BuyItem (iaps [num].id);
	}

	public void PurchaseSuccess(int num){
		PlayerInfo.instance.AddDake (iaps [num].amount, true);
	}

}
