/*
 * Declares the reward-ad entry points as native functions linked into the app itself, resolved
 * through the "__Internal" import name used for iOS builds.
 */
using System.Runtime.InteropServices;

public class TTAD_IOS
{
    [DllImport("__Internal")]
    public static extern void initTTArg(string APP_ID, string Code_ID, string APP_Name);   //初始化

    [DllImport("__Internal")]
    public static extern void LoadRewardAd();   //加载激励广告

    [DllImport("__Internal")]
    public static extern void ShowRewardAd();   //显示激励广告

    [DllImport("__Internal")]    
    public static extern bool IsRewardAdLoadReady();   //激励广告是否已经加载
}
