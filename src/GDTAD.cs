using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

public class GDTAD  {   

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="bannerAdId">Banner广告的Id</param>
	/// <param name="cubeAdId">Cube(小广告)广告的Id</param>
	/// <param name="interestitialId">插屏广告的Id</param>
	public static void init(string APP_ID, string bannerAdId, string cubeAdId,string interestitialId)
    {
      	GDT_AD_Android.initGDTArg(APP_ID, bannerAdId, cubeAdId, interestitialId);	  
    }
	/// <summary>
	/// 加载Banner广告
	/// </summary>
	public static void LoadBannerAd()
	{
		GDT_AD_Android.LoadBannerAd ();	
	}
	/// <summary>
	/// 显示Banner广告
	/// </summary>
	public static void ShowBannerAd()
	{
		GDT_AD_Android.ShowBannerAd ();
	}
	/// <summary>
	/// 隐藏Banner广告
	/// </summary>
	public static void HideBannerAd()
	{
		GDT_AD_Android.HideBannerAd ();
	}
	/// <summary>
	/// 加载插屏广告
	/// </summary>
	public static void LoadInterteristalAd()
	{
		GDT_AD_Android.LoadInterteristalAd ();
	}
	/// <summary>
	/// 显示插屏广告
	/// </summary>
	public static void ShowIntertertalAd()
	{
		GDT_AD_Android.ShowIntertertalAd ();
	}
	/// <summary>
	///  加载小广告
	/// </summary>
	public static void LoadCubeAd()
	{
		GDT_AD_Android.LoadCubeAd ();
	}
	/// <summary>
	///  显示小广告
	/// </summary>
	public static void ShowCubeAd()
	{
		GDT_AD_Android.ShowCubeAd ();
	}
	/// <summary>
	///  隐藏小广告
	/// </summary>
	public static void HideCubeAd()
	{
		GDT_AD_Android.HideCubeAd ();
	}

	public static bool IsBannerLoadReady()
	{
		return GDT_AD_Android.IsBannerLoadReady();		
	}

	public static bool IsInterstitialLoadReady()
	{
		return GDT_AD_Android.IsInterstitialLoadReady();
	}
	public static bool IsCubeAdLoadReady()
	{		
		return GDT_AD_Android.IsCubeAdLoadReady();
	}
}
