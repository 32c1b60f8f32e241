/*
 * The game's entry for rewarded ads. It hands on to AdUtil, which also reports here whether an
 * interstitial or a rewarded video is playing.
 */
using System;

public class AdManager : CSharpSingletion<AdManager>
{
    public bool m_IsInterstitial;
    public bool m_IsRewardRing;

    public bool IsRewardAdOk()
    {
        return AdUtil.Instance.IsRewardAdOk();
    }

    // Every caller passes false for the second argument and nothing tells what true would
    // change, so it is not used.
    public void ShowRewardAd(Action<bool> finished, bool b)
    {
        AdUtil.Instance.ShowRewardAd(finished);
    }

    public void ShowRewardAd2(bool b)
    {
        AdUtil.Instance.ShowRewardAd2();
    }
}
