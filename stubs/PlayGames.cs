// Stand-in for Unity's Social API and Google Play Games (GooglePlayGames): a sign-in service is not rebuilt;
// sign-in always succeeds for the local player, and reports and screens log one line each.
using System;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Play Games: signed in");
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static readonly SocialPlatforms.LocalUser localUser = new SocialPlatforms.LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log($"Play Games: score {score} reported to {board}");
            callback(true);
        }
    }
}

namespace GooglePlayGames
{
    using UnityEngine;

    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        public void ShowLeaderboardUI(string leaderboardId) => Debug.Log($"Play Games: leaderboard {leaderboardId} shown");
        public void ShowAchievementsUI() => Debug.Log("Play Games: achievements shown");
    }
}
