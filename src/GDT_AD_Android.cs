/*
 * Forwards banner, interstitial and small "cube" ad calls from C# to static methods of a Java
 * class through Unity's JNI bridge. The static constructor binds that class on first use of the
 * type, and only on Android. Every method checks the platform first, so on other platforms calls
 * do nothing and the readiness checks return false. initGDTArg is the only call that hands over
 * the current activity and the ad ids.
 */
using UnityEngine;
using UnityEngine.UI;

public class GDT_AD_Android : MonoBehaviour
{
    /// <summary>
    /// Null on any platform other than Android, since the static constructor returns before
    /// assigning it.
    /// </summary>
    private static AndroidJavaClass androidCall;
    // Use this for initialization
    static GDT_AD_Android()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        AndroidJavaObject currentActivityObject = AndroidJavaClassMgr.Instance.GetCurrentActivity(); //获取正在运行的activity
		androidCall = new AndroidJavaClass("com.norvario.gdtad.GDT_AD");
    }

    public static void initGDTArg(string APP_ID,string bannerAdId, string cubeAdId,string interestitialId)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        AndroidJavaObject currentActivityObject = AndroidJavaClassMgr.Instance.GetCurrentActivity(); //获取正在运行的activity

		// Arguments are passed by position, so their order must match the Java init signature.
		androidCall.CallStatic("init", currentActivityObject, APP_ID, bannerAdId, cubeAdId, interestitialId);
    }

	/// <summary>
	/// 加载Banner广告
	/// </summary>
	public static void LoadBannerAd()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		// Each call names a Java static method by string; a name that doesn't exist on the Java
		// side fails only at run time.
		androidCall.CallStatic("loadBannerAd");
	}

	/// <summary>
	/// 显示Banner广告
	/// </summary>
	public static void ShowBannerAd()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		androidCall.CallStatic("showBannerAd");
	}

	/// <summary>
	/// 隐藏Banner广告
	/// </summary>
	public static void HideBannerAd()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		androidCall.CallStatic("hideBannerAd");
	}
	/// <summary>
	/// 加载插屏广告
	/// </summary>
	public static void LoadInterteristalAd()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		androidCall.CallStatic("loadInterteristalAd");
	}
	/// <summary>
	/// 显示插屏广告
	/// </summary>
	public static void ShowIntertertalAd()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		androidCall.CallStatic("showInterteristalAd");
	}
	/// <summary>
	///加载小广告
	/// </summary>
	public static void LoadCubeAd()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		androidCall.CallStatic("loadCubeAd");
	}
	/// <summary>
	///  显示小广告
	/// </summary>
	public static void ShowCubeAd()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		androidCall.CallStatic("showCubeAd");
	}
	/// <summary>
	///隐藏小广告
	/// </summary>
	public static void HideCubeAd()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		androidCall.CallStatic("hideCubeAd");
	}

	public static bool IsBannerLoadReady()
	{
		bool res=false;
		if (Application.platform != RuntimePlatform.Android)
		{
			return res;
		}
		// CallStatic<bool> converts the Java boolean result; off Android the default false is
		// returned without touching androidCall.
		res=androidCall.CallStatic <bool>("IsBannerLoadReady");
		return res;
	}

	public static bool IsInterstitialLoadReady()
	{
		bool res=false;
		if (Application.platform != RuntimePlatform.Android)
		{
			return res;
		}
		res=androidCall.CallStatic <bool>("IsInterstitialLoadReady");
		return res;
	}
	public static bool IsCubeAdLoadReady()
	{
		bool res=false;
		if (Application.platform != RuntimePlatform.Android)
		{
			return res;
		}
		res=androidCall.CallStatic <bool>("IsCubeAdLoadReady");
		return res;
	}
}
