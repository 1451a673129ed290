using UnityEngine;

/// <summary>
/// Achievements: missions completed and gold gathered, kept in PlayerPrefs.
/// </summary>
public class AchivementManager : MonoBehaviour
{
    public static AchivementManager instance;

    public void Awake()
    {
        instance = this;
    }

    public void CompletedMission()
    {
        PlayerPrefs.SetInt("Achievement_Missions", PlayerPrefs.GetInt("Achievement_Missions", 0) + 1);
    }

    public void GotGold(int amount)
    {
        PlayerPrefs.SetInt("Achievement_Gold", PlayerPrefs.GetInt("Achievement_Gold", 0) + amount);
    }
}
