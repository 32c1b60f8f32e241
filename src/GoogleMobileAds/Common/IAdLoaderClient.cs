#if UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS
using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // IAdLoaderClient abstracts a native AdLoader object.
    //
    // Callback methods are invoked in response to an asynchronous LoadAd request.
    // Each callback is expected to receive the ad loader itself as the first parameter.
    // These are omitted in the interface, as the sending object is expected within the handler
    // methods.
    public interface IAdLoaderClient
    {
        // Ad Request handlers.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }

}
#endif // UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS
