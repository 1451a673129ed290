/*
 * Shows the rating prompt only while the saved "Rate" flag is 0. Either answer sets the flag to 1,
 * so later ShowRating calls do nothing; rating also opens an external URL.
 */
using UnityEngine;

public class UIRateGame : MonoBehaviour
{
    public static UIRateGame instance;
    public GameObject menu;

    public void Awake()
    {
        instance = this;
    }

    public void ShowRating()
    {
        if (PlayerPrefs.GetInt("Rate", 0) == 0)
        {
            menu.SetActive(true);
        }
    }

    public void OnClickRate()
    {
        PlayerPrefs.SetInt("Rate", 1);
        menu.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void OnClickNoRate()
    {
        PlayerPrefs.SetInt("Rate", 1);
        menu.SetActive(false);
    }
}
