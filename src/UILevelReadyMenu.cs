/*
 * Prepares the pre-level resupply screen. SetUp rebuilds one resupply row per owned weapon beside
 * the fixed all-ammo and grenade rows and totals their costs. When nothing is needed it goes
 * straight to loading the level; otherwise it shows the menu with the level's goals. A level loads
 * by writing its name to PlayerPrefs under "SceneToLoad" and loading "LoadingScene", which reads
 * that key. OnClickBuy charges the total at once, then ResetUPItems rebuilds the rows and price.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UILevelReadyMenu : MonoBehaviour {

	public static UILevelReadyMenu instance;

	public GameObject menu;
	/// <summary>
	/// Sum of every row's totalCost. SetUp and ResetUPItems rebuild it, and OnClickBuy charges it
	/// whole.
	/// </summary>
	public int totalPrice;
	public Text price;
	public string levelToLoad;
	public List<UIAmmoAmount> objs = new List<UIAmmoAmount>();
	public Transform holder;
	public GameObject itemObject;
	public List<UIResupplyItem> resupplyItems = new List<UIResupplyItem>();
	public List<UIGoalItem> goalItems = new List<UIGoalItem>();
	public int stageNum;
	public int levelNum;
	public GameObject maxBuyButton;
	public GameObject maxBuyFull;
	public GameObject goldWarnding;

	public GameObject noGoals;

	public void Awake(){
		instance = this;
	}

	public bool SetUp(string levelToLoadName, int stage, int level){
		levelToLoad = levelToLoadName;
		stageNum = stage;
		levelNum = level;
		totalPrice = 0;
		UIResupplyItem itemAmmo = null;
		UIResupplyItem itemGrenade = null;
		// Keeps the shared all-ammo and grenade rows and destroys the per-weapon ammo rows left
		// from the last call. The list is cleared after the loop because a List cannot change
		// during foreach.
		foreach (UIResupplyItem u in resupplyItems) {
			if (u.supplyType == UIResupplyItem.SupplyType.grenade) {
				itemGrenade = u;
			}
			if (u.supplyType == UIResupplyItem.SupplyType.allAmmo) {
				itemAmmo = u;
			}
			if (u.supplyType == UIResupplyItem.SupplyType.ammo) {
				Destroy (u.gameObject);
			}
		}
		resupplyItems.Clear ();
		resupplyItems.Add (itemAmmo);
		resupplyItems.Add (itemGrenade);
		List<string> tempWeapons = new List<string>();
		// Only inventory keys containing "Wep_" count as weapons, minus knives and grenades, which
		// get no ammo row.
		foreach (KeyValuePair<string, int> pair in PlayerInfo.instance.inventory) {
			if (pair.Key.Contains ("Wep_") && !pair.Key.Contains("Knife") && !pair.Key.Contains("Grenade")) {
				tempWeapons.Add (pair.Key);
			}
		}
		foreach (string s in tempWeapons) {
			GameObject temp = Instantiate (itemObject);
			temp.transform.SetParent (holder);
			temp.transform.localScale = new Vector3 (1, 1, 1);
			// Each new row gets its weapon through gunID before its SetUp computes the cost.
			temp.GetComponent<UIResupplyItem> ().gunID = s;
			resupplyItems.Add (temp.GetComponent<UIResupplyItem>());
		}
		foreach (UIResupplyItem u in resupplyItems) {
			u.SetUp ();
			totalPrice += u.totalCost;
		}

		price.text = PlayerInfo.instance.GetCommas (totalPrice);
		// Nothing to buy: the menu is skipped, the level loads at once, and false tells the caller
		// the menu was not shown.
		if (totalPrice == 0) {
			if (maxBuyButton) {
				maxBuyButton.SetActive(false);
				if (maxBuyFull) {
					maxBuyFull.SetActive(true);
				}
			}
			PlayerPrefs.SetString ("SceneToLoad", levelToLoad);
			SceneManager.LoadScene ("LoadingScene");
			return false;
		} else {
			if (maxBuyButton) {
				maxBuyButton.SetActive(true);
				if (maxBuyFull) {
					maxBuyFull.SetActive (false);
				}
			}
		}
		menu.SetActive (true);
		if (goalItems.Count > 0) {
			// Goal rows are filled from the level's LevelInfo asset. Levels with stage 11 show the
			// no-goals notice instead.
			LevelInfo load = Resources.Load ("Levels/" + levelToLoad) as LevelInfo;
			if (load.stage != 11) {
				noGoals.SetActive (false);
				foreach (UIGoalItem u in goalItems) {
					u.gameObject.SetActive (true);
				}
				// Slot i reads goals[i] from the asset, so the asset needs at least as many goals
				// as there are rows. A goal string missing from the switch leaves that row's
				// earlier content.
				for (int i = 0; i < goalItems.Count; i++) {
					switch (load.goals [i]) {
					case "Complete":
						goalItems [i].SetUp (LanguageManager.instance.GetText ("GoalComplete"), PlayerInfo.instance.GoalComplete (levelToLoad, i));
						break;
					case "NoLives":
						goalItems [i].SetUp (LanguageManager.instance.GetText ("GoalDontDie"), PlayerInfo.instance.GoalComplete (levelToLoad, i));
						break;
					case "NoDamage":
						goalItems [i].SetUp (LanguageManager.instance.GetText ("GoalNoHit"), PlayerInfo.instance.GoalComplete (levelToLoad, i));
						break;
					case "KillAll":
						goalItems [i].SetUp (LanguageManager.instance.GetText ("GoalKillAll"), PlayerInfo.instance.GoalComplete (levelToLoad, i));
						break;
					}
				}	
			} else {
				noGoals.SetActive (true);
				foreach(UIGoalItem u in goalItems){
					u.gameObject.SetActive(false);
				}
			}
		} else {
			noGoals.SetActive (true);
		}
		return true;
	}

	public void OnClickContinue(){
		// Both analytics events are sent before the scene change.
		AnalyticsManager.instance.SendStartStage (stageNum, levelNum);
		AnalyticsManager.instance.SendStageStarted (levelToLoad);
		PlayerPrefs.SetString ("SceneToLoad", levelToLoad);
		SceneManager.LoadScene ("LoadingScene");
	}

	public void OnClickStore(){
		menu.SetActive (false);
		WeaponInfoMenu.instance.OpenShop ();
	}

	public void OnClickBuy(){
		// The whole total is charged in one payment. On success every row applies its supply and
		// the data is saved; otherwise the gold warning shows if one is assigned.
		if (PlayerInfo.instance.MakePurchaseGold (totalPrice)) {
			foreach(UIResupplyItem u in resupplyItems){
				u.SuccessPurcahse(false);
			}
			PlayerInfo.instance.SavePlayerData(true);
		} else {
			if (goldWarnding) {
				goldWarnding.SetActive (true);
			}
		}
		// Rebuilds whether or not the payment went through, so the price matches the new supplies.
		ResetUPItems ();
	}

	/// <summary>
	/// Same rebuild as SetUp, without the goals, the menu or the automatic level load.
	/// </summary>
	public void ResetUPItems(){
		totalPrice = 0;
		UIResupplyItem itemAmmo = null;
		UIResupplyItem itemGrenade = null;
		foreach (UIResupplyItem u in resupplyItems) {
			if (u.supplyType == UIResupplyItem.SupplyType.grenade) {
				itemGrenade = u;
			}
			if (u.supplyType == UIResupplyItem.SupplyType.allAmmo) {
				itemAmmo = u;
			}
			if (u.supplyType == UIResupplyItem.SupplyType.ammo) {
				Destroy (u.gameObject);
			}
		}
		resupplyItems.Clear ();
		resupplyItems.Add (itemAmmo);
		resupplyItems.Add (itemGrenade);
		List<string> tempWeapons = new List<string>();
		foreach (KeyValuePair<string, int> pair in PlayerInfo.instance.inventory) {
			if (pair.Key.Contains ("Wep_") && !pair.Key.Contains("Knife") && !pair.Key.Contains("Grenade")) {
				tempWeapons.Add (pair.Key);
			}
		}
		foreach (string s in tempWeapons) {
			GameObject temp = Instantiate (itemObject);
			temp.transform.SetParent (holder);
			temp.transform.localScale = new Vector3 (1, 1, 1);
			temp.GetComponent<UIResupplyItem> ().gunID = s;
			resupplyItems.Add (temp.GetComponent<UIResupplyItem>());
		}
		foreach (UIResupplyItem u in resupplyItems) {
			u.SetUp ();
			totalPrice += u.totalCost;
		}

		price.text = PlayerInfo.instance.GetCommas (totalPrice);
		if (totalPrice == 0) {
			if (maxBuyButton) {
				maxBuyButton.SetActive(false);
				if (maxBuyFull) {
					maxBuyFull.SetActive(true);
				}
			}

		} else {
			if (maxBuyButton) {
				maxBuyButton.SetActive(true);
				if (maxBuyFull) {
					maxBuyFull.SetActive (false);
				}
			}
		}

		// Only when no GameManager instance exists, WeaponInfoMenu also rechecks its weapons.
		if (GameManager.instance == null) {
			WeaponInfoMenu.instance.CheckWeapons ();
		}
	}
}
