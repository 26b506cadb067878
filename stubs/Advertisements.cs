// Stand-in for the Unity Ads service, which is not rebuilt. A video is ready once Initialize ran,
// unless the host or a test sets videoAvailable to false; Show answers at once with nextResult.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool initialized;
        public static bool videoAvailable = true;
        public static ShowResult nextResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized && videoAvailable;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            options.resultCallback(nextResult);
        }
    }
}
