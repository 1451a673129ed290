/*
 * At Start, fills each listed Text with the LanguageManager string for its ID, so
 * LanguageManager.instance must exist before this Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UITextLanguageItem{
	public Text text;
	public string ID;
}
public class UILanguageSetup : MonoBehaviour {

	public List<UITextLanguageItem> textItems = new List<UITextLanguageItem>();

	public void Start(){
		foreach (UITextLanguageItem t in textItems) {
			LanguageManager.instance.SetText (t.text, t.ID);
		}
	}
}
