/// <summary>
/// A leaderboard.
/// </summary>
public class LeaderBoardInfo
{
    public enum LeaderboardType { kills, missions, gold }
}
