// Stand-in for the Google Play Games plugin: Activate makes it Social.Active, sign-in succeeds
// for the device's player, reported scores are kept per leaderboard and the leaderboard UI prints
// them. No server is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        internal static PlayGamesPlatform instance;
        readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();
        bool signedIn;

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        /// <summary>
        /// The configuration is ignored here, unlike the plugin, where it sets up the client that
        /// Instance later creates.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated
        {
            get { return signedIn; }
        }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn)
            {
                if (!boards.ContainsKey(board))
                {
                    boards[board] = new List<long>();
                }
                boards[board].Add(score);
            }
            callback(signedIn);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards: " + (boards.Count == 0 ? "no scores" : ""));
            foreach (KeyValuePair<string, List<long>> board in boards)
            {
                Debug.Log("  " + board.Key + ": " + string.Join(", ", board.Value.OrderByDescending(s => s)));
            }
        }
    }
}
