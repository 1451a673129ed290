/*
 * Shows one life's refill state. The fill follows amt, clamped at 0. At amt 1 or more the icon
 * turns the full colour and its background is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILifeIcon : MonoBehaviour {

	public Image lifeIcon;
	public Image lifeBackGround;
	public Color color_full;
	public Color color_filling;

	public void SetSFillAmount(float amt){
		lifeIcon.fillAmount = Mathf.Max (0, amt);
		if (amt >= 1) {
			lifeIcon.color = color_full;
			lifeBackGround.enabled = false;
		} else {
			lifeIcon.color = color_filling;
			lifeBackGround.enabled = true;
		}
	}
}
