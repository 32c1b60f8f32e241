using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;


public class TTAD : MonoBehaviour    
{

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="APP_ID">App ID</param>
	/// <param name="Code_ID">激励广告的Id</param>
	/// <param name="APP_Name">App 名字</param>
	public static void init(string APP_ID, string Code_ID, string APP_Name)
	{
		TTAD_Android.initTTArg(APP_ID, Code_ID, APP_Name);
	}

	/// <summary>
	/// 加载激励广告
	/// </summary>
	public static void LoadRewardAd()
	{
		TTAD_Android.LoadRewardAd();
	}
	/// <summary>
	/// 显示激励广告
	/// </summary>
	public static void ShowRewardAd()
	{
		TTAD_Android.ShowRewardAd();
	}

	/// <summary>
	/// 激励广告是否已经加载
	/// </summary>
	/// <returns></returns>
	public static bool IsRewardAdLoadReady()
	{
		return TTAD_Android.IsRewardAdLoadReady();
	}
}
