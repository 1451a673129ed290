using UnityEngine;

/// <summary>
/// The leaderboards' scores, kept in PlayerPrefs by board; there is no leaderboard service here.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
    public static LeaderboardManager instance;

    public void Awake()
    {
        instance = this;
    }

    public void AddScore(LeaderBoardInfo.LeaderboardType board, int amount)
    {
        PlayerPrefs.SetInt("Leaderboard_" + board, PlayerPrefs.GetInt("Leaderboard_" + board, 0) + amount);
    }
}
