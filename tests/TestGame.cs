// Boots the game in process as the start program does, on a new save folder, and drives it with the player's
// commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestGame
{
    public static string NewSave()
    {
        string dir = Path.Combine(Path.GetTempPath(), "detective-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Save;

    public static void Boot(string save = null, bool timeService = true, bool reachable = true)
    {
        Save = save ?? NewSave();
        StandInSettings.SaveFolder = Save;
        StandInSettings.Reachable = reachable;
        StandInSettings.Quiet = true;
        GameHost.StartTimeService(timeService);
        GameHost.Boot();
    }

    public static void Run(params string[] commands)
    {
        foreach (var c in commands) GameHost.Command(c);
    }

    // A save file of the settings kind ({"keys":[...],"values":[...]}) as a dictionary; empty when missing.
    public static Dictionary<string, string> File(string name)
    {
        string path = Path.Combine(Save, name);
        if (!System.IO.File.Exists(path)) return new Dictionary<string, string>();
        var d = JsonUtility.FromJson<SerializationDictionary<string, string>>(System.IO.File.ReadAllText(path));
        return d.ToDictionary();
    }

    // The title's hidden debug spot touched a hundred times: the debug buttons show.
    public static readonly string OpenDebug = string.Concat(Enumerable.Repeat("click Btn_OpenDebug;", 100));

    // The player's commands, ';'-separated; "chat" taps through the open dialogues, "case" through the close-case
    // talk up to a retry offer, "talk" reads every chat line that shows up within two seconds, "tip" closes the
    // unlock tip if one shows, "clue n" touches the n-th clue of the analysis list.
    public static void Play(params string[] scripts)
    {
        foreach (var c in scripts.SelectMany(s => s.Split(';')).Select(s => s.Trim()).Where(s => s.Length > 0))
        {
            if (c == "chat") for (int i = 0; i < 40 && Window<Window_Chat>() != null; i++) Run("tap Window_Chat.Btn_ContentClick", "wait 0.3");
            else if (c == "case") for (int i = 0; i < 40 && Active("Window_CloseCase(Clone)/ChatObj") && !Active("Window_CloseCase(Clone)/VideoGoPop"); i++) Run("tap Window_CloseCase.Btn_ContentClick", "wait 0.3");
            else if (c == "talk") Talk();
            else if (c == "tip") { if (Window<Window_UnLockTip>() != null) Run("tap Window_UnLockTip.Btn_CloseTip"); }
            else if (c.StartsWith("clue ")) Clue(int.Parse(c.Substring(5)));
            else Run(c);
        }
    }

    // The n-th clue of the analysis list touched, the list first dragged to bring it into view.
    static void Clue(int n)
    {
        var content = GameHost.Find("AnalyzePanel/Viewport/Content").transform;
        var item = content.GetChild(n).gameObject;
        float[] view = Span(content.parent), at = Span(item.transform);
        float by = at[0] < view[0] ? view[0] - at[0] : at[1] > view[1] ? view[1] - at[1] : 0;
        if (by != 0) GameHost.Touch(content.parent.gameObject, new Vector2(0, by));
        GameHost.Touch(item);
        StandInEngine.Frame();
    }
    static float[] Span(Transform t)
    {
        var corners = new Vector3[4];
        ((RectTransform)t).GetWorldCorners(corners);
        return new[] { corners[0].y, corners[1].y };
    }

    // Reads every chat line that shows up within the given seconds.
    public static void Talk(int seconds = 2)
    {
        for (int i = 0; i < seconds; i++)
        {
            Run("wait 1");
            if (Window<Window_Chat>() != null) Run("wait 5", "tap Window_Chat.Btn_ContentClick");
        }
    }

    public static bool Active(string path) { return GameHost.Find(path) != null; }
    public static bool Seen(string chat) { return GameDataManager.GetWatchChatData(chat); }
    public static bool Has(string clue) { return GameDataManager.Instance.GetMissionClue(clue) != null; }

    public static string Setting(string key)
    {
        string v;
        return File("Setting").TryGetValue(key, out v) ? v : null;
    }

    public static T Window<T>() where T : WindowBase
    {
        return StandInEngine.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(w => w != null);
    }
}
