// Stand-in for the sign-in service behind UnityEngine.Social: nobody is signed in and
// Authenticate answers false. A test may sign a local user in to reach the signed-in branch.
// Achievement reports and the achievements screen are recorded; a report while signed out fails.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get; set; } = string.Empty;
            public void Authenticate(Action<bool> callback) => callback(authenticated);
        }

        static readonly LocalUser user = new LocalUser();
        public static readonly List<string> reportedAchievements = new List<string>();
        public static int achievementScreens;

        public static SocialPlatforms.ILocalUser localUser => user;

        /// <summary>For tests only: signs a local user in.</summary>
        public static void SignInForTest(string name) { user.authenticated = true; user.userName = name; }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated) reportedAchievements.Add(achievementID);
            callback(user.authenticated);
        }

        public static void ShowAchievementsUI() => achievementScreens++;

        internal static void Reset()
        {
            user.authenticated = false;
            user.userName = string.Empty;
            reportedAchievements.Clear();
            achievementScreens = 0;
        }
    }
}
