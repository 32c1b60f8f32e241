// Stand-in for Unity Ads (UnityEngine.Advertisements, the 2.x static API). No ad network can be reached here:
// once initialised every placement is ready, and showing an ad finishes it and reports it watched.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool s_Initialized;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            s_Initialized = true;
            Debug.Log("[Unity Ads stand-in] initialize " + gameId);
        }

        public static bool IsReady()
        {
            return s_Initialized;
        }

        public static bool IsReady(string placementId)
        {
            return s_Initialized;
        }

        public static void Show(ShowOptions showOptions)
        {
            Show("defaultZone", showOptions);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = s_Initialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("[Unity Ads stand-in] show " + placementId + ": " + result);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
