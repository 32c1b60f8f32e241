/*
 * Keeps one persistent object, created by the static constructor on first use, that passes reward
 * ad calls on to TTAD. Init starts TTAD and loads a reward ad 2.5 seconds later. RewardCallBack
 * turns the exact string "true" into OnAdRewarded(true) and any other string into false.
 * InitCallBack only sets IsInitOk.
 */
using System;
using UnityEngine;

public class TTAdsMgr : MonoBehaviour {

	// Initialize static class variables
	static TTAdsMgr()
	{
		try
		{
            GameObject gameObject = new GameObject("TTAdsMgr");
            m_Instance = gameObject.AddComponent<TTAdsMgr>();
            DontDestroyOnLoad(gameObject);
		}
		catch (UnityException)
		{
			Debug.LogWarning(
				"It looks like you have the TTAdsMgr on a GameObject in your scene. Please remove the script from your scene.");
		}
	}

    private static TTAdsMgr m_Instance;
	public static TTAdsMgr Instance
	{
		get
		{
			if (m_Instance == null)
				Debug.LogWarning(" TTAdsMgr is NUll");

			return m_Instance;
		}
	}

	public bool IsInitOk;

	public void Init()
	{
        TTAD.init(AdConst.TT_AdId, AdConst.TT_CodeId, AdConst.TT_AppName);

        // The first reward ad load waits 2.5 seconds after TTAD.init; ShowRewardAd does not load
        // one itself.
        CoroutineManager.Instance.DelayStart(2.5f, () =>
        {
            LoadRewardAd();
        });
    }	
    
    public Action<bool> OnAdRewarded;


	public void LoadRewardAd()
	{
        TTAD.LoadRewardAd();
	}


	public void ShowRewardAd()
	{
        TTAD.ShowRewardAd();
    }

	public bool IsRewardAdLoadReady()
	{
        return TTAD.IsRewardAdLoadReady();
	}


	private void RewardCallBack(string flag)
	{
		// With no subscriber, the reward result is dropped.
		if (OnAdRewarded != null)
		{
			if (flag == "true")
			{
				OnAdRewarded(true);
			}
			else {
				OnAdRewarded(false);
			}
		}
	}

	private void InitCallBack(string str)
	{
		IsInitOk = true;
	}

}
