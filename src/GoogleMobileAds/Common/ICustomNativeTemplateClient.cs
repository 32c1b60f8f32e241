#if UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS
using GoogleMobileAds.Api;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Represents an ad that uses a template built in the Admob front-end. These ads contain pure
    // assets with no specific rendering information, allowing the mediation service to use the
    // rendering code provided by the mediated ad network.
    public interface ICustomNativeTemplateClient
    {
        // Gets the ad unit ID for the underlying template.
        string GetTemplateId();

        // Gets the image bytes for a given key.
        byte[] GetImageByteArray(string key);

        // Gets the names of available assets.
        List<string> GetAvailableAssetNames();

        // Gets the string for a given key.
        string GetText(string key);

        // Notifies AdLoader that a UI element has been clicked.
        void PerformClick(string assetName);

        // Notifies AdLoader that an impression has occurred.
        void RecordImpression();

    }
}
#endif // UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS
