using UnityEngine;

/// <summary>
/// Play Games calls of the game.
/// </summary>
public static class GooglePlayScript
{
    public static void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        Social.ReportScore(score, leaderboardId, (bool success) => { });
    }
}
