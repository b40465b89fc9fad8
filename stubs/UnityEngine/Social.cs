// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Game Center; no service here): the local user signs in, scores are kept per board and printed.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser s_LocalUser = new LocalUser();
        private static readonly SortedDictionary<string, long> s_Scores = new SortedDictionary<string, long>(StringComparer.Ordinal);

        public static ILocalUser localUser
        {
            get { return s_LocalUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            s_Scores[board] = score;
            Console.WriteLine("[gamecenter] score " + board + " = " + score);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            if (s_Scores.Count == 0)
            {
                Console.WriteLine("[gamecenter] leaderboard: no scores");
                return;
            }
            foreach (KeyValuePair<string, long> pair in s_Scores)
            {
                Console.WriteLine("[gamecenter] leaderboard " + pair.Key + ": " + s_LocalUser.userName + " " + pair.Value);
            }
        }

        private class LocalUser : ILocalUser
        {
            public string userName
            {
                get { return "LocalPlayer"; }
            }

            public string id
            {
                get { return "G:0000000001"; }
            }

            public bool underage
            {
                get { return false; }
            }

            public bool authenticated { get; private set; }

            public IUserProfile[] friends
            {
                get { return new IUserProfile[0]; }
            }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("[gamecenter] signed in as " + userName);
                callback(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IAchievement
    {
    }

    public interface IAchievementDescription
    {
    }
}
