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
