#if UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The type of native ad.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate,
    }
}
#endif // UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS
