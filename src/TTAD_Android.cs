/*
 * Forwards reward-ad calls from C# to static methods of a Java class through Unity's JNI bridge.
 * The class is bound once in the static constructor, and only on Android. Each method checks the
 * platform first, so other platforms get no-ops and a false readiness result.
 */
using UnityEngine;
using UnityEngine.UI;

public class TTAD_Android : MonoBehaviour
{
	private static AndroidJavaClass androidCall;
	// Use this for initialization
	static TTAD_Android()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		AndroidJavaObject currentActivityObject = AndroidJavaClassMgr.Instance.GetCurrentActivity(); //获取正在运行的activity
		androidCall = new AndroidJavaClass("com.norvario.toutiaoad.TT_AD");      //这个androidCallss调用activity   
	}

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="APP_ID">App ID</param>
	/// <param name="Code_ID">激励广告的Id</param>
	/// <param name="APP_Name">App 名字</param>
	public static void initTTArg(string APP_ID, string Code_ID, string APP_Name)
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}

		AndroidJavaObject currentActivityObject = AndroidJavaClassMgr.Instance.GetCurrentActivity(); //获取正在运行的activity

		// Only init passes the current activity; arguments go by position and must match the Java
		// init signature.
		androidCall.CallStatic("init", currentActivityObject, APP_ID, Code_ID, APP_Name);//初始化
	}

	/// <summary>
	/// 加载激励广告
	/// </summary>
	public static void LoadRewardAd()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		AndroidJavaObject currentActivityObject = AndroidJavaClassMgr.Instance.GetCurrentActivity(); //获取正在运行的activity
		androidCall.CallStatic("loadRewardAd");//加载激励广告
	}
	/// <summary>
	/// 显示激励广告
	/// </summary>
	public static void ShowRewardAd()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		AndroidJavaObject currentActivityObject = AndroidJavaClassMgr.Instance.GetCurrentActivity(); //获取正在运行的activity
		androidCall.CallStatic("showRewardAd");//显示激励广告
	}

	/// <summary>
	/// 激励广告是否已经加载
	/// </summary>
	/// <returns></returns>
	public static bool IsRewardAdLoadReady()
	{
		bool res = false;
		if (Application.platform != RuntimePlatform.Android)
		{
			return res;
		}
		// The Java method queried is IsRewardAdReady, a different name from this C# method; a name
		// that doesn't match the Java side fails only at run time.
		res = androidCall.CallStatic <bool>("IsRewardAdReady");
		return res;
	}
}
