/*
 * Runs the loading scene. Start launches a spinner coroutine and a loader coroutine. The loader
 * waits a random delay, then additively loads the scene named in PlayerPrefs "SceneToLoad"
 * (default "Level_1_Stage_1"). Once it has loaded, the loader hands the camera, active scene and
 * music over and unloads the loading scene, and clearing isLoading ends the spinner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UILoading : MonoBehaviour {

	public Image loadingBar;
	public bool isLoading;
	public List<Sprite> loaadingImages = new List<Sprite>();
	public float randomWaitTime = 3;
	public Image hint;
	public List<Sprite> hintMessage = new List<Sprite>();
	public new Camera camera;
	public void Awake(){
		hint.sprite = hintMessage [Random.Range (0, hintMessage.Count)];
	}

	public void Start(){
		StartCoroutine (DoLoading ());
		StartCoroutine (DoLoad());
	}

	IEnumerator DoLoading(){
		float temp = 0;
		// isLoading must start true, or the spinner never runs. Frames advance ten per second: at
		// 60 fps temp rises about 0.17 per frame, so each image stays about six frames before the
		// index wraps to 0.
		while (isLoading) {
			temp += (Time.deltaTime*10);
			if (Mathf.FloorToInt (temp) >= loaadingImages.Count) {
				temp = 0;
			}
			loadingBar.sprite = loaadingImages [Mathf.FloorToInt (temp)];
			yield return new WaitForEndOfFrame ();
		}
	}

	IEnumerator DoLoad(){
		// With float arguments, Random.Range picks a delay between randomWaitTime and 5 seconds.
		yield return new WaitForSeconds (Random.Range (randomWaitTime, 5));
		AsyncOperation load = SceneManager.LoadSceneAsync (PlayerPrefs.GetString ("SceneToLoad", "Level_1_Stage_1"), LoadSceneMode.Additive);
		while (!load.isDone) {
			yield return new WaitForEndOfFrame ();
		}
		// The loading camera turns off only after the new scene finishes loading, before that
		// scene becomes active and the loading scene unloads.
		camera.gameObject.SetActive (false);
		isLoading = false;
		SceneManager.SetActiveScene (SceneManager.GetSceneByName(PlayerPrefs.GetString ("SceneToLoad", "Level_1_Stage_1")));
		MusicManager.instance.LoadedScene (MusicManager.instance.currentSceneName, PlayerPrefs.GetString ("SceneToLoad", "Level_1_Stage_1"));
		SceneManager.UnloadScene ("LoadingScene");
	}
}
