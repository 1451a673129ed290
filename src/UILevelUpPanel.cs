/*
 * Shows the level-up panel. Either click handler hides the level-up icon and starts a coroutine
 * that pauses the game, fills the level, message and health texts from PlayerInfo.levels, and
 * slides the panel in. OnClickOk resumes the game, hides the panel and hands control back to
 * UIEndGameSalvage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILevelUpPanel : MonoBehaviour {
	public static UILevelUpPanel instance;

	public ParticleSystem stars;
	public Text level;
	public Text message;
	public Text health;
	public Text healthIncrease;
	public GameObject panel;
	public GameObject background;
	public GameObject backGround2;
	public GameObject levelUpIcon;

	void Awake () {
		instance = this;
	}

	public void DoLevelUp(){
	}

	public void OnClickLevelUp(){
		levelUpIcon.SetActive (false);
		StartCoroutine (LevelUP ());
	}

	public void OnClickLevelUp(int newLevel){
		levelUpIcon.SetActive (false);
		StartCoroutine (LevelUP (newLevel));
	}

	/// <summary>
	/// Uses PlayerInfo's current level; the other overload takes the level as an argument.
	/// </summary>
	IEnumerator LevelUP()
	{
		GameManager.instance.paused = true;
		GameManager.instance.StopEverything ();
		level.text = PlayerInfo.instance.level.ToString ();
		message.text = PlayerInfo.instance.levels [PlayerInfo.instance.level].levelUpMessage;
		health.text = PlayerInfo.instance.levels [PlayerInfo.instance.level].health.ToString ();
		// The increase is this level's health minus the previous level's, so 120 and 100 show
		// "+20". The level must be at least 1 for the level−1 lookup to stay in range.
		healthIncrease.text = "+" +(PlayerInfo.instance.levels [PlayerInfo.instance.level].health - PlayerInfo.instance.levels [PlayerInfo.instance.level-1].health).ToString ();
		if (backGround2) {
			backGround2.SetActive (true);
		}
		background.SetActive (true);
		panel.SetActive( true );
		// iTween slides the panel in from 10 units below this object's position over 0.5 s, with
		// an overshoot ease.
		iTween.MoveFrom( panel, iTween.Hash("position",transform.position-Vector3.up*10f, "time", 0.5f, "easetype","easeOutBack") );
		// The coroutine then only waits 40 frames before ending.
		int step = 40;
		while( step > 0 )
		{
			step--;
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator LevelUP(int newLevel)
	{
		GameManager.instance.paused = true;
		GameManager.instance.StopEverything ();
		level.text = newLevel.ToString ();
		message.text = PlayerInfo.instance.levels [newLevel].levelUpMessage;
		health.text = PlayerInfo.instance.levels [newLevel].health.ToString ();
		healthIncrease.text = "+" +(PlayerInfo.instance.levels [newLevel].health - PlayerInfo.instance.levels [newLevel-1].health).ToString ();
		if (backGround2) {
			backGround2.SetActive (true);
		}
		background.SetActive (true);
		panel.SetActive( true );
		iTween.MoveFrom( panel, iTween.Hash("position",transform.position-Vector3.up*10f, "time", 0.5f, "easetype","easeOutBack") );
		int step = 40;
		while( step > 0 )
		{
			step--;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Reverses LevelUP: StartEverything and unpausing undo its StopEverything and pause.
	/// </summary>
	public void OnClickOk(){
		GameManager.instance.StartEverything ();
		GameManager.instance.paused = false;
		panel.SetActive (false);
		background.SetActive (false);
		UIEndGameSalvage.instance.OnClickOKLevelUp ();
		if (backGround2) {
			backGround2.SetActive (false);
		}
	}
}
