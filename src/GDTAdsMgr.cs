/*
 * Keeps one persistent MonoBehaviour that passes banner, interstitial and cube ad calls and
 * readiness checks on to GDTAD, and raises OnInterestitialClose when its close handler runs. The
 * static constructor builds the instance the first time the type is used. Init has to run before
 * the Load and Show calls; it starts GDTAD and queues all three loads one second later.
 */
using UnityEngine;
using System;

public class GDTAdsMgr : MonoBehaviour {

	/// <summary>
	/// Runs once, on first use of the type. It creates a GameObject carrying this component and
	/// keeps it across scene loads. If Unity throws while doing this, only a warning is logged and
	/// m_Instance can stay null.
	/// </summary>
	static GDTAdsMgr()
	{
		try
		{
			GameObject gameObject = new GameObject("GDTAdsMgr");
			m_Instance = gameObject.AddComponent<GDTAdsMgr>();
			DontDestroyOnLoad(gameObject);
		}
		catch (UnityException)
		{
			Debug.LogWarning(
				"It looks like you have the GDTAdsMgr on a GameObject in your scene. Please remove the script from your scene.");
		}

	}


	private static GDTAdsMgr m_Instance;
	public static GDTAdsMgr Instance
	{
		get
		{
			// The getter only warns and never recreates the object, so after OnDestroy clears the
			// field it returns null.
			if (m_Instance == null)
				Debug.LogWarning(" GDTAdsMgr is NUll");

			return m_Instance;
		}
	}

	public Action OnInterestitialClose;

	void OnDestroy()
	{
		m_Instance = null;
	}


	void Start()
	{


	}

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init()
	{
        //广告没有配置过
        if (ExtendClass.IsNull(AdConst.GDT_AppId))
        {
            // With no app id configured, neither GDTAD.init nor any load runs here.
            return;
        }


        GDTAD.init(AdConst.GDT_AppId, AdConst.GDT_BannerAdId, AdConst.GDT_CubeAdId, AdConst.GDT_InterestitialId);

        // The three loads run one second after GDTAD.init, in the order interstitial, cube,
        // banner.
        CoroutineManager.Instance.DelayStart(1f, () =>
        {
            LoadInterteristalAd();
            LoadCubeAd();
            LoadBannerAd();
        });

		
	}



	#region Banner
	public void LoadBannerAd()
	{
        GDTAD.LoadBannerAd();
	}


	public void ShowBannerAd()
	{
        GDTAD.ShowBannerAd();
	}


	public void HideBannerAd() {
        GDTAD.HideBannerAd();
	}
	#endregion




	#region Interterstital
	public void ShowIntertertalAd()
	{
        GDTAD.ShowIntertertalAd();        
	}

	public void LoadInterteristalAd()
	{
        GDTAD.LoadInterteristalAd();
	}

	#endregion



	#region CubeAd
	public void ShowCubeAd()
	{
        GDTAD.ShowCubeAd();

	}

	public void HideCubeAd()
	{
        GDTAD.HideCubeAd();
  
	}

	public void LoadCubeAd()
	{
        GDTAD.LoadCubeAd();  


    }


	#endregion

	public bool IsBannerLoadReady()
	{
        return GDTAD.IsBannerLoadReady();
	}


	public bool IsInterstitialLoadReady()
	{
        return GDTAD.IsInterstitialLoadReady();
	}


	public bool IsCubeAdLoadReady()
	{
        return GDTAD.IsCubeAdLoadReady();
	}

	private void InterstitialClose()
	{
		if (OnInterestitialClose != null) {
			OnInterestitialClose();
		}
	}

}
