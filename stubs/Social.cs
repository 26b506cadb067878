// Stand-in for Unity's Social API over the platform's sign-in and achievements service, which is
// not rebuilt. The host signs the player in with localUser.Authenticate; each progress report is
// recorded in reported and answered with success.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
        public static readonly List<(string id, double progress)> reported = new List<(string id, double progress)>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reported.Add((achievementID, progress));
            callback(true);
        }
    }
}
