using UnityEngine;

/// <summary>
/// The main menu: the lives, the rating prompt and the starter offer that the stage end asked for,
/// the coin warning, and the starter pack's doubling badge.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    public static MainMenuController instance;

    public GameObject coinWarning;
    public GameObject starterOffer;
    public GameObject multi;
    public UIRateGame rateGame;
    public System.Collections.Generic.List<UILifeIcon> lifeIcons = new System.Collections.Generic.List<UILifeIcon>();

    public void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        SetMulti();
        if (PlayerPrefs.GetInt("NeedRating", 0) == 1 && rateGame)
        {
            PlayerPrefs.SetInt("NeedRating", 0);
            rateGame.ShowRating();
        }
        if (PlayerPrefs.GetInt("NeedStarter", 0) == 1 && !PlayerInfo.instance.hasStarterPack && starterOffer)
        {
            PlayerPrefs.SetInt("NeedStarter", 0);
            starterOffer.SetActive(true);
        }
    }

    public void Update()
    {
        PlayerInfo p = PlayerInfo.instance;
        float charge = p.CheckLivesSeconds() / p.lifeChargetime;
        for (int i = 0; i < lifeIcons.Count; i++)
            lifeIcons[i].SetSFillAmount(i < p.lives ? 1f : i == p.lives ? charge : 0f);
    }

    public void SetMulti()
    {
        if (multi)
            multi.SetActive(PlayerInfo.instance.hasStarterPack);
    }

    public void ShowCoinWarning()
    {
        coinWarning.SetActive(true);
    }
}
