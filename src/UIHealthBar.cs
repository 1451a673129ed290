/*
 * Draws a floating health bar over a character. SetUp binds it to a character, lights the bars,
 * fills the name and level, and colours it by difficulty. SetPosiition, when called, moves the bar
 * to follow the character's hbarPos on screen. The inPool flag marks the bar as free for reuse:
 * SetUp clears it, and SetPosiition sets it again once the followed transform is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHealthBar : MonoBehaviour {

	public Image[] hbars;
	public Transform myUnit;
	public Text level;
	public Text zName;
	public Image skull;

	public Color colorNothing;
	public Color colorEasy;
	public Color colorNormal;
	public Color colorHard;
	public Color colorExtreme;

	public Color colorSkullNothing;
	public Color colorSkullEasy;
	public Color colorSkullNormal;
	public Color colorSkullHard;
	public Color colorSkullExtreme;

	public Color colorNumberNothing;
	public Color colorNumberEasy;
	public Color colorNumberNormal;
	public Color colorNumberHard;
	public Color colorNumberExtreme;

	public RectTransform myTransform;
	public float hightOffset;
	public float widthOffset;
	public RectTransform parentRect;
	public float parentWidth;
	public float parentHeight;
	float screenWidth;
	float screenHeight;
	public bool inPool = true;
	public DestructableCharacter des;

	public void SetUp(DestructableCharacter character){
		inPool = false;
		des = character;
		myUnit = character.hbarPos;
		myTransform.localScale = new Vector3 (1, 1, 1);
		// Caches the screen size and the parent rect size for SetPosiition, so those values are
		// the ones present at setup time.
		widthOffset = Screen.width * 0.5f;
		hightOffset = Screen.height * 0.5f;
		parentWidth = myTransform.parent.gameObject.GetComponent<RectTransform>().rect.width;
		parentHeight = myTransform.parent.gameObject.GetComponent<RectTransform>().rect.height;
		SetHealth(character.myStats.health / character.myStats.maxHealth);
		level.text = character.myStats.level.ToString();
		zName.text = character.myStats.characterName;
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		// Difficulty 0 to 4 picks a colour set for the name, bars, skull and level number; any
		// other value leaves the colours as they were. The case for 4 also writes "??" as the
		// level text.
		switch(character.myStats.difficulty){
		case 0:
			level.color = colorNumberNothing;
			foreach (Image i in hbars) {
				zName.color = colorNothing;
				i.color = colorNothing;
				skull.color = colorSkullNothing;
			}
			break;
		case 1:			
			level.color = colorNumberEasy;
			foreach (Image i in hbars) {
				zName.color = colorEasy;
				i.color = colorEasy;
				skull.color = colorSkullEasy;
			}
			break;
		case 2:			
			level.color = colorNumberNormal;
			foreach (Image i in hbars) {
				zName.color = colorNormal;
				i.color = colorNormal;
				skull.color = colorSkullNormal;
			}
			break;
		case 3:			
			level.color = colorNumberHard;
			foreach (Image i in hbars) {
				zName.color = colorHard;
				i.color = colorHard;
				skull.color = colorSkullHard;
			}
			break;
		case 4:			
			level.color = colorNumberExtreme;
			foreach (Image i in hbars) {
				zName.color = colorExtreme;
				i.color = colorExtreme;
				skull.color = colorSkullExtreme;
			level.text = "??";
			}
			break;
		}
	}

	public virtual void SetHealth(float amt){
		// Shows ceil(amt × bar count) bars from the start of the array. With 10 bars, 0.41 lights
		// ceil(4.1) = 5, so any health above zero shows at least one bar. All bars are hidden
		// first so that a drop in health removes bars.
		int num = Mathf.CeilToInt (amt * hbars.Length);
		foreach (Image i in hbars) {
			i.gameObject.SetActive (false);
		}
		for (int i = 0; i < num; i++) {
			// Keeps an amt above 1 from indexing past the array.
			if (hbars.Length > i) {
				hbars [i].gameObject.SetActive (true);
			}
		}
	}

	public virtual void SetPosiition(){
		// When the target is gone, the bar is marked as back in the pool instead of being
		// positioned.
		if (myUnit == null) {
			inPool = true;
			return;
		}
		// Maps the screen point into the parent's anchored space: add half the screen, divide by
		// the screen size, scale by the parent size, then subtract the parent size. With a
		// 1000-wide screen and an 800-wide parent, x = 500 gives (1000/1000)·800 − 800 = 0, and x
		// = 0 gives 400 − 800 = −400.
		Vector3 screenPosition = CameraFollow.instance.myCam.WorldToScreenPoint (myUnit.position);
		screenPosition.x += widthOffset;
		screenPosition.y += hightOffset;
		screenPosition.x = screenPosition.x / screenWidth;
		screenPosition.y = screenPosition.y / screenHeight;

		screenPosition.x *= parentWidth;
		screenPosition.y *= parentHeight;

		screenPosition.x -= parentWidth;
		screenPosition.y -= parentHeight;

		myTransform.anchoredPosition = new Vector2 (screenPosition.x, screenPosition.y);
		// Zeroes the local z so the bar lies on its canvas plane.
		Vector3 temp = myTransform.localPosition;
		temp.z = 0;
		myTransform.localPosition = temp;
	}
}
