// Stand-in for Unity's Social API: a sign-in service is not rebuilt, so nobody is signed in unless a test signs in through Host.
using System;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string id { get; set; } = "";
            public string userName { get; set; } = "";
            public Texture2D image { get { return null; } }
        }

        public static ILocalUser localUser { get; internal set; } = new LocalUser();

        // Only the local user's own profile is known here.
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback(userIDs.Contains(localUser.id) && localUser.authenticated ? new IUserProfile[] { localUser } : new IUserProfile[0]);
        }

        // Answers false while signed out.
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool success = localUser.authenticated;
            Debug.Log("Achievement " + achievementID + " " + progress + "%: " + (success ? "reported" : "not signed in"));
            callback(success);
        }
    }
}
