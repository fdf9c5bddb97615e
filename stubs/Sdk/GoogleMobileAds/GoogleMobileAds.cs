// Plain stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): no network, no ad.
// Every load succeeds (OnAdLoaded); Show raises OnAdOpening then OnAdClosed at once for an
// interstitial (nobody can look at it here), and shows a banner until Hide/Destroy. The shown/hidden
// state is kept (BannerView.IsShowing, InterstitialAd.TimesShown) so tests can see it. Calls are logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public override string ToString()
        {
            return Width + "x" + Height;
        }
    }

    public class AdRequest
    {
        /// <summary>The id that stands for the emulator in AddTestDevice.</summary>
        public const string TestDeviceSimulator = "SIMULATOR";

        public List<string> TestDevices { get; private set; }

        private AdRequest(Builder builder)
        {
            TestDevices = new List<string>(builder.TestDevices);
        }

        public class Builder
        {
            internal List<string> TestDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                TestDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }

    /// <summary>Named by src's IAdLoaderClient; loads never fail here.</summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>Named by src's IAdLoaderClient; no custom native ad is ever loaded here.</summary>
    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        /// <summary>The banner made last (tests read its state; the game keeps its own in a private field).</summary>
        public static BannerView Last { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded;

        internal static void ResetState() { Last = null; }

        public string AdUnitId { get; private set; }
        public AdSize Size { get; private set; }
        public AdPosition Position { get; private set; }
        public bool IsLoaded { get; private set; }
        /// <summary>True while the banner is on screen: after a load or Show, until Hide or Destroy.</summary>
        public bool IsShowing { get; private set; }
        public bool IsDestroyed { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Size = adSize;
            Position = position;
            Last = this;
            Debug.Log("GoogleMobileAds: BannerView " + adUnitId + " " + adSize + " " + position);
        }

        /// <summary>A loaded banner appears, as the plug-in's does, unless hidden.</summary>
        public void LoadAd(AdRequest request)
        {
            if (IsDestroyed) return;
            IsLoaded = true;
            IsShowing = true;
            Debug.Log("GoogleMobileAds: banner loaded");
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (IsDestroyed) return;
            IsShowing = true;
            Debug.Log("GoogleMobileAds: banner shown");
        }

        public void Hide()
        {
            IsShowing = false;
            Debug.Log("GoogleMobileAds: banner hidden");
        }

        public void Destroy()
        {
            IsShowing = false;
            IsDestroyed = true;
            Debug.Log("GoogleMobileAds: banner destroyed");
        }
    }

    public class InterstitialAd
    {
        /// <summary>How many interstitials have been shown in this process (tests compare before/after).</summary>
        public static int TimesShown { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public string AdUnitId { get; private set; }
        bool loaded;
        public bool IsDestroyed { get; private set; }
        /// <summary>True once this ad has been shown (an interstitial shows once).</summary>
        public bool WasShown { get; private set; }

        internal static void ResetState() { TimesShown = 0; }

        public InterstitialAd(string adUnitId)
        {
            AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (IsDestroyed) return;
            loaded = true;
            Debug.Log("GoogleMobileAds: interstitial loaded");
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded && !IsDestroyed;
        }

        /// <summary>Opens and, since nobody can watch it here, closes at once.</summary>
        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            WasShown = true;
            TimesShown++;
            Debug.Log("GoogleMobileAds: interstitial shown");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            Debug.Log("GoogleMobileAds: interstitial closed");
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            IsDestroyed = true;
        }
    }
}
