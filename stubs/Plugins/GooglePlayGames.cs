// Stand-in for the Google Play Games sign-in service: the local user signs in on Authenticate; reported
// scores and achievements are kept and printed while signed in; the UIs are printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        readonly LocalUser user = new LocalUser();

        /// <summary>What was reported while signed in: "score VALUE BOARD" or "achievement ID PROGRESS".</summary>
        public readonly List<string> reported = new List<string>();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        public void SignOut()
        {
            user.authenticated = false;
            Console.WriteLine("PlayGames: signed out");
        }

        public void ShowLeaderboardUI(string leaderboardId) => Console.WriteLine("PlayGames: leaderboard " + leaderboardId);

        public void ShowAchievementsUI() => Console.WriteLine("PlayGames: achievements");

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Report("achievement " + achievementID + " " + progress, callback);

        public void ReportScore(long score, string board, Action<bool> callback) => Report("score " + score + " " + board, callback);

        void Report(string what, Action<bool> callback)
        {
            if (user.authenticated)
            {
                reported.Add(what);
                Console.WriteLine("PlayGames: reported " + what);
            }
            callback(user.authenticated);
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("PlayGames: signed in");
                callback(true);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>src names this namespace; nothing in it is called.</summary>
    static class BasicApi { }
}
