/*
 * A language button. Clicking it passes the button itself to UILanguageSettings, which then calls
 * Selected to colour the text as chosen or not chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILanguageName : MonoBehaviour {


	public string language;
	public Text buttonText;

	public Color selectedColor;
	public Color deSelectedColor;

	public void OnClickSelected(){
		UILanguageSettings.instance.OnSelectLanguage (this);
	}

	public void Selected(bool sel){
		if (sel) {
			buttonText.color = selectedColor;
		} else {
			buttonText.color = deSelectedColor;
		}
	}
}
