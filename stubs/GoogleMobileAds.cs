// Stand-in for Google Mobile Ads (GoogleMobileAds.Api, Unity plugin 3.x). No ad network can be reached here:
// every LoadAd loads at once, showing a full-screen ad finishes it (a rewarded ad reports the reward) and closes it.
// The plugin files that src holds itself (Gender, NativeAdType, IAdLoaderClient, ICustomNativeTemplateClient)
// are not declared here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public enum AdPosition { Bottom, Center }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        private readonly List<string> m_TestDevices;

        private AdRequest(Builder builder)
        {
            m_TestDevices = new List<string>(builder.m_TestDevices);
        }

        public class Builder
        {
            internal readonly List<string> m_TestDevices = new List<string>();

            public Builder() { }

            public Builder AddTestDevice(string deviceId)
            {
                m_TestDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);

        private readonly int m_Width;
        private readonly int m_Height;

        public AdSize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("[AdMob stand-in] initialize " + appId);
        }
    }

    public class BannerView
    {
        private readonly string m_AdUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Show, Hide and Destroy do nothing here, while the plugin's banner appears, disappears or
        /// is released on screen.
        /// </summary>
        public void Show() { }

        public void Hide() { }

        public void Destroy() { }
    }

    public class InterstitialAd
    {
        private readonly string m_AdUnitId;
        private bool m_Loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            m_AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            m_Loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
            {
                return;
            }
            m_Loaded = false;
            Debug.Log("[AdMob stand-in] interstitial " + m_AdUnitId + " shown");
            // OnAdClosed fires inside Show, without waiting for a user to dismiss the ad as the
            // plugin does.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            m_Loaded = false;
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd s_Instance;
        private string m_AdUnitId;
        private bool m_Loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance
        {
            get { return s_Instance ?? (s_Instance = new RewardBasedVideoAd()); }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_AdUnitId = adUnitId;
            m_Loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
            {
                return;
            }
            m_Loaded = false;
            Debug.Log("[AdMob stand-in] rewarded video " + m_AdUnitId + " watched");
            // The reward an ad unit gives by default: 1 of type "Reward".
            OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
            // Reward and close both fire before Show returns, with no user watching or dismissing
            // anything.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
