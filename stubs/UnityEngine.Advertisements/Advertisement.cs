// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here. An ad asked for is
// shown on a later frame and reported watched to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static int shown;
        public static bool IsReady(string placementId) => true;
        public static void Show(string placementId, ShowOptions options)
        {
            EngineHost.NextFrame(() =>
            {
                shown++;
                options?.resultCallback?.Invoke(ShowResult.Finished);
            });
        }
        internal static void Reset() => shown = 0;
    }
}
