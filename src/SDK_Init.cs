/*
 * Starts the SDK singleton and analytics with the given canvas. When the device is not reported as
 * jailbroken, it also sets up BuglyAgent and enables its exception handler two seconds later.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
public  static class SDK_Init
{
    public static void SDKInit(Canvas _canvas)
    {
        NorvarioSDK.Instance.Init(_canvas, IAPTYPE.GoogleAndIos, true);
        GameAnalysis.Init();
        if (!GameManager.Instance.GetIsJailBreak())
        {
            BuglyAgent.ConfigDebugMode(false);
            BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");

            CoroutineManager.Instance.DelayStart(2f, () =>
            {
                BuglyAgent.EnableExceptionHandler();
                BuglyAgent.PrintLog(LogSeverity.LogInfo,
                    "Init the bugly sdk");
            });
        }

       
    }
 
}
