// Stand-in for the Vungle SDK (global Vungle, AdFinishedEventArgs). No ad network can be reached here:
// init answers at once, the placements given to init are then ready, and playing one finishes it as watched.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs : EventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
    public double TimeWatched { get; set; }
}

public class Vungle
{
    private static readonly HashSet<string> s_Placements = new HashSet<string>();

    public static event Action onInitializeEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string appId, string[] placements)
    {
        s_Placements.Clear();
        s_Placements.UnionWith(placements ?? new string[0]);
        UnityEngine.Debug.Log("[Vungle stand-in] init " + appId);
        onInitializeEvent?.Invoke();
    }

    public static bool isAdvertAvailable(string placementID)
    {
        return placementID != null && s_Placements.Contains(placementID);
    }

    public static void loadAd(string placementID) { }

    public static void playAd(string placementID)
    {
        if (!isAdvertAvailable(placementID))
        {
            return;
        }
        UnityEngine.Debug.Log("[Vungle stand-in] play " + placementID + ": watched");
        // Nothing is shown, so no time is spent watching.
        onAdFinishedEvent?.Invoke(placementID, new AdFinishedEventArgs { IsCompletedView = true });
    }
}
