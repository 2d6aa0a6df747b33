// Stand-in for Unity's UnityEngine.Social with the game service behind it: it keeps the scores it
// was given and prints each call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The best score reported per board.</summary>
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!Scores.TryGetValue(board, out best) || score > best)
            {
                Scores[board] = score;
            }
            Debug.Log("Social.ReportScore " + board + " = " + score);
            if (callback != null)
            {
                callback(true);
            }
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social.ShowLeaderboardUI");
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social.ShowAchievementsUI");
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Names the namespace that scripts import; the game calls nothing in it.</summary>
    public static class GameCenterPlatform
    {
    }
}
