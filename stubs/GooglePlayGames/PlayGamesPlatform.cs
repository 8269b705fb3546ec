// Stand-in for the Google Play Games plug-in: keeps the best score per leaderboard and counts how often the board was shown.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform m_Instance;

        private readonly PlayGamesLocalUser m_LocalUser = new PlayGamesLocalUser();
        private readonly Dictionary<string, long> m_Scores = new Dictionary<string, long>();

        private PlayGamesPlatform()
        {
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new PlayGamesPlatform();
                }
                return m_Instance;
            }
        }

        public ILocalUser localUser
        {
            get { return m_LocalUser; }
        }

        public IReadOnlyDictionary<string, long> Scores
        {
            get { return m_Scores; }
        }

        public int LeaderboardShownCount { get; private set; }

        /// <summary>
        /// Ignores the configuration, which the plug-in builds its client from.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            m_Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool signedIn = m_LocalUser.authenticated;
            long best;
            // A higher score always wins here; Play Games leaderboards may also be set to rank
            // smaller scores first.
            if (signedIn && (!m_Scores.TryGetValue(board, out best) || score > best))
            {
                m_Scores[board] = score;
            }
            callback?.Invoke(signedIn);
        }

        public void ShowLeaderboardUI()
        {
            if (m_LocalUser.authenticated)
            {
                LeaderboardShownCount++;
            }
        }

        public void SignOut()
        {
            m_LocalUser.SignOut();
        }
    }
}
