// Stand-in for Unity's Social API: a local platform that signs in at once, keeps the achievements
// reported to it and each leaderboard's best score, and prints the boards when asked to show them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        bool completed { get; }
    }

    public interface IAchievementDescription
    {
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Present so the namespace exists; the game calls nothing in it.</summary>
    public static class GameCenterPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { callback(true); }
        }

        private class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
            public override string ToString() { return id + " " + percentCompleted + "%"; }
        }

        private static LocalUser user = new LocalUser();
        private static Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        private static SortedDictionary<string, long> boards = new SortedDictionary<string, long>();

        internal static void Reset()
        {
            user = new LocalUser();
            achievements = new Dictionary<string, Achievement>();
            boards = new SortedDictionary<string, long>();
        }

        public static ILocalUser localUser { get { return user; } }

        public static void LoadAchievements(Action<IAchievement[]> callback) { callback(achievements.Values.ToArray<IAchievement>()); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievement a;
            if (!achievements.TryGetValue(achievementID, out a)) achievements[achievementID] = a = new Achievement { id = achievementID };
            a.percentCompleted = Math.Max(a.percentCompleted, progress);
            if (callback != null) callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!boards.TryGetValue(board, out best) || score > best) boards[board] = score;
            if (callback != null) callback(true);
        }

        /// <summary>
        /// Writes each board's best score, in key order, to Host.Out; Unity's version opens the
        /// platform's leaderboard view instead.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            Host.Out.WriteLine("leaderboards:" + (boards.Count == 0 ? " none" : ""));
            foreach (KeyValuePair<string, long> b in boards) Host.Out.WriteLine("  " + b.Key + ": " + b.Value);
        }
    }
}
