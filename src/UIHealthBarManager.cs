/*
 * Hands out pooled health bars. Start builds a pool of 15 copies of the prefab. GetHealthBar takes
 * one, activates it, parents it under the canvas and binds it to a unit through UIHealthBar.SetUp.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHealthBarManager : MonoBehaviour {

	public static UIHealthBarManager instance;
	public Transform canvas;
	public GameObject healthbarObj;

	public void Awake(){
		instance = this;
	}

	public void Start(){
		ObjectPool.instance.CreateNewPool (healthbarObj, 15);
	}

	public UIHealthBar GetHealthBar(DestructableCharacter unit){
		GameObject item = ObjectPool.instance.GetAnObject (healthbarObj, 3);
		if (!item.activeInHierarchy) {
			item.SetActive (true);
		}
		// The bar must sit under the canvas before SetUp runs, because SetUp reads its parent's
		// rect size.
		if (item.transform.parent != canvas) {
			item.transform.SetParent(canvas);
		}
		UIHealthBar temp = item.GetComponent<UIHealthBar> ();
		temp.SetUp (unit);
		temp.SetHealth (unit.myStats.health / unit.myStats.maxHealth);
		return temp;
	}

}
