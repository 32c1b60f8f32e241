/*
 * Does the host's part of running the game: what Unity does when it loads the first scene (builds the scene's
 * root objects and runs the frame loop), and the phone's screen and touch (the player's commands). The start
 * program and the tests drive the game through it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameHost
{
    public static float BootSeconds = 3f;

    // The time service stand-in answers the game's plain-HTTP time request through the proxy setting (read once
    // per process); with the service off nothing listens on that port, so every time request fails at once.
    static int s_TimePort;
    public static void StartTimeService(bool on)
    {
        if (s_TimePort == 0)
        {
            s_TimePort = TimeServiceStandIn.Start(0);
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + s_TimePort);
            Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + s_TimePort);
        }
        if (on) TimeServiceStandIn.Start(s_TimePort);
        else TimeServiceStandIn.Stop();
    }

    // Unity loading the first scene: its root objects in the scene's order, then the boot frames.
    public static void Boot()
    {
        End();
        if (s_Booted) ResetStatics(typeof(StandInEngine).Assembly);
        StandInEngine.Reset();
        StartClock();
        if (s_Booted) ResetStatics(typeof(UIRoot).Assembly);
        s_Booted = true;
        string scene = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Scene.json"));
        foreach (var root in Newtonsoft.Json.Linq.JArray.Parse(scene))
            Prefabs.Spawn(root.ToString());
        StandInEngine.Run(BootSeconds);
    }

    // The phone's clock, which the time service stand-in answers with: the machine's clock plus the game time that
    // earlier launches on this save folder ran beyond the real time they took (the frames run on simulated time).
    // It is kept in the save folder, in a file the game doesn't read, and brought up to date when a launch ends.
    const string ClockFile = "StandInClock";
    static string s_ClockFolder;
    static DateTime s_LaunchedAt;

    static void StartClock()
    {
        s_ClockFolder = StandInSettings.SaveFolder;
        string path = Path.Combine(s_ClockFolder, ClockFile);
        TimeServiceStandIn.Offset = File.Exists(path) ? double.Parse(File.ReadAllText(path), CultureInfo.InvariantCulture) : 0;
        s_LaunchedAt = DateTime.UtcNow;
    }

    // The end of a launch: the program ends, or the tests start the game again.
    public static void End()
    {
        if (s_ClockFolder == null) return;
        double offset = TimeServiceStandIn.Offset + Time.realtimeSinceStartup - (DateTime.UtcNow - s_LaunchedAt).TotalSeconds;
        Directory.CreateDirectory(s_ClockFolder);
        File.WriteAllText(Path.Combine(s_ClockFolder, ClockFile), offset.ToString("R", CultureInfo.InvariantCulture));
        s_ClockFolder = null;
    }

    // A new start of the app in the same process (the tests boot many times): every static field of the game and
    // of the stand-ins back to its first value, as in a new process (a class with read-only static fields only has
    // its read-only collections emptied; the settings and the time service stay).
    static bool s_Booted;
    static void ResetStatics(Assembly asm)
    {
        var flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var t in asm.GetTypes())
            {
                if (t.ContainsGenericParameters || t == typeof(StandInEngine) || t == typeof(StandInSettings) || t == typeof(TimeServiceStandIn)) continue;
                var fields = t.GetFields(flags).Where(f => !f.IsLiteral).ToList();
                if (fields.Count == 0) continue;
                if (fields.Any(f => f.IsInitOnly))
                {
                    foreach (var f in fields.Where(f => f.IsInitOnly && !t.Name.StartsWith("<")))
                    {
                        var v = f.GetValue(null);
                        if (v is System.Collections.IList l && !l.IsFixedSize && !l.IsReadOnly) l.Clear();
                        else if (v is System.Collections.IDictionary d && !d.IsReadOnly) d.Clear();
                    }
                    continue;
                }
                try
                {
                    foreach (var f in fields) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    if (t.TypeInitializer != null) RunTypeInitializer(t.TypeInitializer);
                }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
    }

    // Runs a static constructor again (ConstructorInfo.Invoke skips one the runtime has already run).
    static void RunTypeInitializer(ConstructorInfo cctor)
    {
        var dm = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, cctor.Module, true);
        var il = dm.GetILGenerator();
        il.Emit(System.Reflection.Emit.OpCodes.Call, cctor);
        il.Emit(System.Reflection.Emit.OpCodes.Ret);
        try { ((Action)dm.CreateDelegate(typeof(Action)))(); }
        catch (Exception e) { throw new TargetInvocationException(e); }
    }

    // Runs one command line, then one frame; returns false on quit.
    public static bool Command(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        var parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "quit": return false;
            case "wait": StandInEngine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return !StandInEngine.QuitRequested;
            case "show": Console.Out.Write(Show()); break;
            case "pause": StandInEngine.ApplicationPause(true); break;
            case "resume": StandInEngine.ApplicationPause(false); break;
            case "tap": Tap(arg); break;
            case "click": Touch(arg, null); break;
            case "drag":
                var d = arg.Split(' ');
                Touch(string.Join(" ", d.Take(d.Length - 2)), new Vector2(float.Parse(d[d.Length - 2], CultureInfo.InvariantCulture), float.Parse(d[d.Length - 1], CultureInfo.InvariantCulture)));
                break;
            default: Console.Out.WriteLine("unknown command: " + parts[0]); return true;
        }
        StandInEngine.Frame();
        return !StandInEngine.QuitRequested;
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    // An object by its path from a root object, or else the first active object whose path ends with it; "path#n" is
    // the n-th (from 0) of the active objects the path matches. Both in the order `show` prints them.
    public static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#'), n;
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n))
            return Matches(path.Substring(0, hash)).Skip(n).FirstOrDefault();
        var all = Matches(path).ToList();
        return all.FirstOrDefault(g => PathOf(g.transform) == path) ?? all.FirstOrDefault();
    }
    static IEnumerable<GameObject> Matches(string path)
    {
        return StandInEngine.RootObjects().ToList().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject)
            .Where(g => PathOf(g.transform) == path || PathOf(g.transform).EndsWith("/" + path));
    }

    // A touch on the button wired to the handler: the topmost active, interactable Button whose onClick listeners
    // call Type.Method (with that argument, where the view gives one and one is typed), touched at its middle as
    // `click` does, so whatever lies over it takes the touch. No such button: nothing is touched.
    static void Tap(string arg)
    {
        var words = arg.Split(' ');
        string target = words[0], given = words.Length > 1 ? words[1] : null;
        int dot = target.LastIndexOf('.');
        var type = dot < 0 ? null : Prefabs.FindType(target.Substring(0, dot));
        var button = type == null ? null : StandInEngine.RootObjects().ToList().SelectMany(r => r.GetComponentsInChildren<Button>())
            .LastOrDefault(b => b.isActiveAndEnabled && b.interactable && b.onClick.StandInCalls(type, target.Substring(dot + 1), given));
        if (button == null) { Console.Out.WriteLine("tap: no button " + target); return; }
        Touch(button.gameObject, null, target);
    }

    // A touch on a scene object: at the middle of its rect, through the event system, as the phone reports it.
    static void Touch(string path, Vector2? drag)
    {
        var go = Find(path);
        if (go == null) { Console.Out.WriteLine("no active object " + path); return; }
        Touch(go, drag, path);
    }
    public static void Touch(GameObject go, Vector2? drag = null, string name = null)
    {
        var corners = new Vector3[4];
        ((RectTransform)go.transform).GetWorldCorners(corners);
        Vector2 point = (corners[0] + corners[2]) / 2;
        if (point.x < 0 || point.y < 0 || point.x > Screen.width || point.y > Screen.height) { Console.Out.WriteLine("off the screen: " + (name ?? go.name)); return; }
        UnityEngine.Input.Touch(point);
        bool handled = drag.HasValue ? EventSystem.Drag(point, drag.Value) : EventSystem.Click(point);
        if (!handled) Console.Out.WriteLine("nothing takes the touch at " + (name ?? go.name));
    }

    // The active objects of the UI, one a line, indented by depth, with their texts.
    public static string Show()
    {
        var sb = new StringBuilder();
        var ui = UIRoot.Instance;
        if (ui != null) Show(ui.transform, 0, sb);
        return sb.ToString();
    }
    static void Show(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        var text = t.GetComponent<Text>();
        sb.Append(new string(' ', depth * 2)).Append(t.name);
        if (text != null && text.text.Length > 0) sb.Append(": \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, sb);
    }
}
