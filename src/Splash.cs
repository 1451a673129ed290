/*
 * Startup screen: Awake seeds the first weapon's level and keeps the screen awake, then Intro
 * waits for PlayerInfo to finish downloading and loading, allows a tap, and starts the game itself
 * after 2.5 seconds if nobody tapped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    public static Splash instance;
    public bool started;
    public CanvasGroup alvavo;
    public CanvasGroup tap;
    public GameObject tapToStart;
    public bool canTap;

    public void Awake()
    {
        // The -1 default marks a missing key, so an existing level is never overwritten.
        if( PlayerPrefs.GetInt("Weapon_0_Level", -1) == -1 )
        {
            PlayerPrefs.SetInt("Weapon_0_Level", 0);
        }
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartUp();
        instance = this;
    }
    public void StartUp()
    {
        StartCoroutine( Intro() );
    }

    public void OnClickStart()
    {
        // started makes the scene load happen once, whether it comes from a tap or from Intro's
        // automatic call.
        if (started || canTap == false)
        {
            return;
        }
        started = true;
        // A flag of 0 or a missing key loads Level_0_Stage_1 and sets the flag, so every later run
        // loads MainMenu.
        if (PlayerPrefs.GetInt("BootCampComplete", 0) == 0)
        {
            PlayerPrefs.SetInt("BootCampComplete", 1);
            SceneManager.LoadScene("Level_0_Stage_1");
        }
        else
        {
            SceneManager.LoadScene("MainMenu");
        }
    }

    private IEnumerator Intro()
    {
        yield return new WaitForSeconds(1);
        if (PlayerInfo.instance.needsToDownload)
        {
            while (PlayerInfo.instance.downloadComplete == false)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        while (PlayerInfo.instance.doneLoading == false)
        {
            yield return new WaitForEndOfFrame();
        }
        canTap = true;

        yield return new WaitForSeconds(2.5f);
        OnClickStart();
    }
}
