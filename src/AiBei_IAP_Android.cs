/*
 * Java side of the AiBei payment (AiBei_IAP), only on Android. The plugin reports results to the
 * AiBeiIAP object's onPayResultSuccess / onPayResultFail.
 */
using UnityEngine;

public class AiBei_IAP_Android
{
    /// <summary>
    /// Stays null off Android, because the static constructor returns before creating it. Both
    /// methods below check the platform first, so they never reach it there.
    /// </summary>
    private static AndroidJavaClass androidCall;

    static AiBei_IAP_Android()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall = new AndroidJavaClass("com.norvario.aibeiiap.AiBei_IAP");
    }

    public static void init(string appId, string privateKey, string publicKey, string acid)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        // The activity is fetched again on each call rather than kept, so the call always gets
        // whatever activity is running now.
        AndroidJavaObject currentActivityObject = AndroidJavaClassMgr.Instance.GetCurrentActivity(); //获取正在运行的activity
        androidCall.CallStatic("init", currentActivityObject, appId, privateKey, publicKey, acid);
    }

    public static void startPayAiBeiIAP(int productID)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        AndroidJavaObject currentActivityObject = AndroidJavaClassMgr.Instance.GetCurrentActivity(); //获取正在运行的activity
        // Only the product number crosses to Java; the result comes back later through the
        // callbacks, not from this call.
        androidCall.CallStatic("startPay", currentActivityObject, productID);
    }
}
