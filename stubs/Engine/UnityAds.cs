// Stand-in of the Unity Ads plug-in (UnityEngine.Advertisements); no ad service is reached. Placements are
// ready, unless a test sets Advertisement.Ready to false, and a shown ad is watched to the end.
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
        public static bool Ready = true;

        public static bool IsReady(string placementId) => Ready;

        public static void Show(string placementId, ShowOptions options = null)
        {
            Engine.Seen.Add("ad " + placementId + " (Unity Ads)");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
