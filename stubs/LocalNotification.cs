// Stand-in for the Android local notifications plug-in (global LocalNotification). There is no phone to
// remind here: each reminder scheduled or cancelled is printed, and the ids scheduled are kept in Scheduled.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
    /// <summary>The ids of the reminders scheduled and not cancelled, in scheduling order.</summary>
    public static List<int> Scheduled = new List<int>();

    public static int SendNotification(int id, long delayMs, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", string soundName = null, string channel = "default", params Action[] actions)
    {
        Scheduled.Remove(id);
        Scheduled.Add(id);
        Debug.Log("[LocalNotification] schedule id=" + id + " delayMs=" + delayMs + " title=" + title + " message=" + message);
        return id;
    }

    public static void CancelNotification(int id)
    {
        Scheduled.Remove(id);
        Debug.Log("[LocalNotification] cancel id=" + id);
    }
}
