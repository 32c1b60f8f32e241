/*
 * Ad network and payment identifiers used by AdUtil, GDTAdsMgr, TTAdsMgr and IAPManager. The ids
 * are placeholders, as in AppConst.
 */
public static class AdConst
{
    /// <summary>
    /// Being const, its value of 180 is built into each reading method when that code is compiled,
    /// so code built separately keeps the old number until rebuilt.
    /// </summary>
    public const float NormalAdCd = 180;

    public const string UnityAdId = "YOUR_UNITY_GAME_ID";
    public const string UnityRewardPlaceId = "rewardedVideo";

    public const string AdMobAppId = "YOUR_ADMOB_APP_ID";
    public const string MobBannderId = "YOUR_ADMOB_BANNER_ID";
    public const string MobRectBannderId = "YOUR_ADMOB_RECT_BANNER_ID";
    public const string MobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    public const string MobRewardAdId = "YOUR_ADMOB_REWARD_ID";

    public const string VungleId = "YOUR_VUNGLE_APP_ID";
    /// <summary>
    /// The only non-const member. Because AdConst has a read-only static field,
    /// GameHost.ResetStatics leaves this class as it is on a new boot; an array is fixed-size, so
    /// it is not emptied either.
    /// </summary>
    public static readonly string[] VungleAdIds = { "YOUR_VUNGLE_PLACEMENT_1", "YOUR_VUNGLE_PLACEMENT_2" };

    public const string GDT_AppId = "YOUR_GDT_APP_ID";
    public const string GDT_BannerAdId = "YOUR_GDT_BANNER_ID";
    public const string GDT_CubeAdId = "YOUR_GDT_CUBE_ID";
    public const string GDT_InterestitialId = "YOUR_GDT_INTERSTITIAL_ID";

    public const string TT_AdId = "YOUR_TT_APP_ID";
    public const string TT_CodeId = "YOUR_TT_REWARD_CODE_ID";
    public const string TT_AppName = "YOUR_TT_APP_NAME";

    /// <summary>
    /// AiBei_IAP_Android.init takes an app id, a private key and a public key, in the same order as
    /// these three.
    /// </summary>
    public const string APP_ID = "YOUR_AIBEI_APP_ID";
    public const string APPV_KEY = "YOUR_AIBEI_PRIVATE_KEY";
    public const string PLATP_KEY = "YOUR_AIBEI_PUBLIC_KEY";
}
