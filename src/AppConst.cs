/*
 * Static settings shared across the game: tag strings, an ad cooldown constant, ad network and
 * placement identifiers, and store page strings.
 */
using UnityEngine;

public class AppConst : MonoBehaviour {

    public static readonly string CluesTag = "Clues";

    public static readonly string ConclusionTag = "Conclusions";

    public static readonly string AskChsTag = "AskChs";

    public static readonly string WatchChatTag = "WatchChat";

    public static readonly int NormalAdCd = 180;

    public static readonly string UnityRewardPlaceId = "rewardedVideo";

    public static readonly string AdUrlCN = "http://api.gametime-cn.example/littlegametime.php?gameid=75&time=true";

    public static readonly string AdUrl = "http://api.gametime.example/littlegametime.php?gameid=75&time=true";

    public static readonly string LikeUrl = "https://play.google.com/store/apps/details?id=com.norvario.room16.ggplay";

    /// <summary>
    /// MoreGameUrl is the only field here that is not readonly, so other code may reassign it while
    /// the game runs.
    /// </summary>
    public static string MoreGameUrl = "https://play.google.com/store/apps/developer?id=NorvaRio";

    public static readonly string UnityAdId = "YOUR_UNITY_GAME_ID";

    public static readonly string MobRectBannderId = "YOUR_ADMOB_BANNER_ID";

    public static readonly string MobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";

    public static readonly string VungleId = "YOUR_VUNGLE_APP_ID";

    public static readonly string[] VungleAdIds = {"YOUR_VUNGLE_PLACEMENT_1","YOUR_VUNGLE_PLACEMENT_2"};
}
