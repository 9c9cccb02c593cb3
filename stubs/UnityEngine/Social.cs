// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): written from the game's calls; not
// Unity's code. The interfaces the game implements with its own platform classes, Social (whose
// Active the game sets) and Game Center, which is not running here: its sign-in fails.
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online = 0, OnlineAndAway = 1, OnlineAndBusy = 2, Offline = 3, Playing = 4 }
    public enum UserScope { Global = 0, FriendsOnly = 1 }
    public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }

    public struct Range
    {
        public int from;
        public int count;
        public Range(int fromValue, int valueCount) { this.from = fromValue; this.count = valueCount; }
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IAchievementDescription
    {
        string id { get; set; }
        string title { get; }
        Texture2D image { get; }
        string achievedDescription { get; }
        string unachievedDescription { get; }
        bool hidden { get; }
        int points { get; }
    }

    public interface IAchievement
    {
        void ReportProgress(Action<bool> callback);
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        bool hidden { get; }
        DateTime lastReportedDate { get; }
    }

    public interface IScore
    {
        void ReportScore(Action<bool> callback);
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
        bool loading { get; }
        string id { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        uint maxRange { get; }
        IScore[] scores { get; }
        string title { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        IAchievement CreateAchievement();
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        ILeaderboard CreateLeaderboard();
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        void Authenticate(ILocalUser user, Action<bool> callback);
        void Authenticate(ILocalUser user, Action<bool, string> callback);
        void LoadFriends(ILocalUser user, Action<bool> callback);
        void LoadScores(ILeaderboard board, Action<bool> callback);
        bool GetLoading(ILeaderboard board);
    }

    namespace Impl
    {
        /// <summary>A user of a platform that has not signed anybody in.</summary>
        public class LocalUser : ILocalUser
        {
            private readonly ISocialPlatform m_Platform;
            internal LocalUser(ISocialPlatform platform) { this.m_Platform = platform; }

            public string userName { get { return "Uninitialized"; } }
            public string id { get { return "0"; } }
            public bool isFriend { get { return false; } }
            public UserState state { get { return UserState.Offline; } }
            public Texture2D image { get { return null; } }
            public IUserProfile[] friends { get; internal set; } = new IUserProfile[0];
            public bool authenticated { get; internal set; }
            public bool underage { get { return false; } }

            public void Authenticate(Action<bool> callback) { this.m_Platform.Authenticate(this, callback); }
            public void Authenticate(Action<bool, string> callback) { this.m_Platform.Authenticate(this, callback); }
            public void LoadFriends(Action<bool> callback) { this.m_Platform.LoadFriends(this, callback); }
        }

        /// <summary>
        /// A platform with no service behind it: nobody signs in, nothing loads, every report
        /// answers false. The default Social.Active and the base of Game Center here.
        /// </summary>
        public class NotRunningPlatform : ISocialPlatform
        {
            private readonly LocalUser m_User;
            private readonly string m_Reason;

            internal NotRunningPlatform(string reason) { this.m_User = new LocalUser(this); this.m_Reason = reason; }

            public ILocalUser localUser { get { return this.m_User; } }
            public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { if (callback != null) callback(new IUserProfile[0]); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
            public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { if (callback != null) callback(new IAchievementDescription[0]); }
            public void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
            /// <summary>
            /// Unity's platforms return new objects from CreateAchievement and CreateLeaderboard.
            /// This stub returns null from both, so a caller has nothing to fill in.
            /// </summary>
            public IAchievement CreateAchievement() { return null; }
            public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
            public void LoadScores(string leaderboardID, Action<IScore[]> callback) { if (callback != null) callback(new IScore[0]); }
            public ILeaderboard CreateLeaderboard() { return null; }
            public void ShowAchievementsUI() { }
            public void ShowLeaderboardUI() { }
            public void Authenticate(ILocalUser user, Action<bool> callback) { if (callback != null) callback(false); }
            public void Authenticate(ILocalUser user, Action<bool, string> callback) { if (callback != null) callback(false, this.m_Reason); }
            public void LoadFriends(ILocalUser user, Action<bool> callback) { if (callback != null) callback(false); }
            public void LoadScores(ILeaderboard board, Action<bool> callback) { if (callback != null) callback(false); }
            public bool GetLoading(ILeaderboard board) { return false; }
        }
    }

    namespace GameCenter
    {
        /// <summary>Game Center: not running on this machine, so sign-in fails and no friends load.</summary>
        public class GameCenterPlatform : Impl.NotRunningPlatform
        {
            public GameCenterPlatform() : base("Game Center is not available") { }

            /// <summary>
            /// This does nothing, where Unity opens the Game Center leaderboard view on iOS.
            /// </summary>
            public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) { }
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        private static ISocialPlatform s_Active;

        /// <summary>The game sets its own platform here; until then a platform with no service behind it.</summary>
        public static ISocialPlatform Active
        {
            // Outside iOS, Unity's default is its local test platform, which signs a placeholder
            // user in. This default fails every sign-in and every report.
            get { return s_Active ?? (s_Active = new SocialPlatforms.Impl.NotRunningPlatform("No social platform is active")); }
            set { s_Active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Active.LoadAchievementDescriptions(callback); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
        public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
        public static IAchievement CreateAchievement() { return Active.CreateAchievement(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}
