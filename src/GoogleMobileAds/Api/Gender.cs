#if UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS

namespace GoogleMobileAds.Api
{
    // Gender for the AdRequest.
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }
}
#endif // UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS
