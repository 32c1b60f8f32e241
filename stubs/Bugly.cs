// Stand-in for Tencent Bugly (global BuglyAgent, LogSeverity). No crash-report server can be reached here:
// each call prints one Debug.Log line.

public enum LogSeverity { LogInfo = 2 }

public sealed class BuglyAgent
{
    public static void ConfigDebugMode(bool enable)
    {
        UnityEngine.Debug.Log("[Bugly] ConfigDebugMode " + enable);
    }

    public static void InitWithAppId(string appId)
    {
        UnityEngine.Debug.Log("[Bugly] InitWithAppId " + appId);
    }

    public static void EnableExceptionHandler()
    {
        UnityEngine.Debug.Log("[Bugly] EnableExceptionHandler");
    }

    public static void PrintLog(LogSeverity level, string format, params object[] args)
    {
        string message = args == null || args.Length == 0 ? format : string.Format(format, args);
        UnityEngine.Debug.Log("[Bugly] " + level + " " + message);
    }
}
