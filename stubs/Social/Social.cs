// Stands in for UnityEngine.Social (platform sign-in and leaderboards): no user unless a test signs one in; best score kept per board.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public string userName { get; set; } = "";
            public string signInName;

            public void Authenticate(Action<bool> callback)
            {
                bool authenticated = signInName != null;
                if (authenticated) userName = signInName;
                Console.WriteLine("[Social] authenticate: " + (authenticated ? "signed in as " + userName : "failed"));
                callback?.Invoke(authenticated);
            }
        }

        static LocalUser user = new LocalUser();
        // best score of each leaderboard
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        static Social()
        {
            Engine.onReset += () => { user = new LocalUser(); scores.Clear(); };
        }

        public static ILocalUser localUser => user;

        // Host call: the next Authenticate succeeds as this user.
        public static void SignIn(string userName)
        {
            user.signInName = userName;
        }

        /// <summary>
        /// In this stub the callback always gets true and only each board's best score is kept,
        /// unlike Unity, which passes the score to the active social platform and can report
        /// failure.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.TryGetValue(board, out var best) || score > best) scores[board] = score;
            Console.WriteLine("[Social] report score " + score + " to " + board);
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("[Social] leaderboards" + (scores.Count == 0 ? ": none" : ""));
            foreach (var pair in scores)
                Console.WriteLine("[Social]   " + pair.Key + ": " + pair.Value);
        }
    }
}
