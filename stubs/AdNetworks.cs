// Stand-ins for the ad network SDKs that the mediation drives: GreedyGame, AdMob, FB Audience
// Network (with FBBanner/FBFullScreen), AppLovin, Chartboost, Vungle, AdColony, Unity Ads and
// Flurry. Each logs what it is asked and answers on the next frame, never inside the call: a load
// or cache answers "loaded", or "failed" when the network's name is in the comma-separated
// environment variable AD_NO_FILL; a show answers with the SDK's shown and closed callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class AdStandIn
{
    internal static bool NoFill(string network)
        => (Environment.GetEnvironmentVariable("AD_NO_FILL") ?? "").Split(',').Any(n => n.Trim() == network);

    internal static void Later(Action action) => StandIn.NextFrame(action);

    /// <summary>Logs the request and answers it next frame: loaded, or failed under AD_NO_FILL.</summary>
    internal static void Load(string network, string what, Action loaded, Action failed)
    {
        Debug.Log(network + ": " + what);
        Later(() => { if (NoFill(network)) failed?.Invoke(); else loaded?.Invoke(); });
    }
}

namespace GreedyGame.Runtime.Common
{
    public class GreedyAdManager
    {
        public static GreedyAdManager Instance { get; } = new GreedyAdManager();
        /// <summary>The ad heads on show.</summary>
        public readonly List<string> adHeads = new List<string>();

        public void FetchAdHead(string unitId)
        {
            Debug.Log("GreedyGame: ad head " + unitId);
            adHeads.Add(unitId);
        }

        public void RemoveAllAdHead() => adHeads.Clear();
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }
    public enum AdPosition { Top, Bottom }
    public enum AdSize { Banner }

    public class BannerView
    {
        readonly string adUnitId;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        /// <summary>
        /// Size and position are ignored in this stub; AdMob sizes and places the banner by them.
        /// </summary>
        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => AdStandIn.Load("AdMob", "load banner " + adUnitId,
            () => OnAdLoaded?.Invoke(this, EventArgs.Empty),
            () => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" }));
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public bool IsLoaded() => loaded;

        public void LoadAd(AdRequest request) => AdStandIn.Load("AdMob", "load interstitial " + adUnitId,
            () => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); },
            () => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" }));

        public void Show()
        {
            Debug.Log("AdMob: show interstitial " + adUnitId);
            loaded = false;
            AdStandIn.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }
}

namespace AudienceNetwork
{
    public enum AdPosition { TOP, BOTTOM }
    public enum AdSize { BANNER_HEIGHT_50 }

    public class AdView
    {
        readonly string placementId;
        public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public Action<string> AdViewDidFailWithError;
        public AdView(string placementId, AdSize size) { this.placementId = placementId; }

        public void LoadAd() => AdStandIn.Load("Fb", "load banner " + placementId,
            () => AdViewDidLoad?.Invoke(), () => AdViewDidFailWithError?.Invoke("No fill"));

        public void Show(AdPosition position)
        {
            Debug.Log("Fb: show banner at " + position);
            AdStandIn.Later(() => AdViewWillLogImpression?.Invoke());
        }
    }

    public class InterstitialAd
    {
        readonly string placementId;
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick;
        public Action<string> InterstitialAdDidFailWithError;
        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void LoadAd() => AdStandIn.Load("Fb", "load interstitial " + placementId,
            () => InterstitialAdDidLoad?.Invoke(), () => InterstitialAdDidFailWithError?.Invoke("No fill"));

        public void Show()
        {
            Debug.Log("Fb: show interstitial " + placementId);
            AdStandIn.Later(() => InterstitialAdWillLogImpression?.Invoke());
        }
    }
}

public static class FBBanner
{
    public static void ShowAd(AudienceNetwork.AdPosition position, AudienceNetwork.AdView adView) => adView.Show(position);
}

public static class FBFullScreen
{
    public static void ShowAd(AudienceNetwork.InterstitialAd interstitial) => interstitial.Show();
}

/// <summary>Answers through SendMessage to its listener object's onAppLovinEventReceived.</summary>
public static class AppLovin
{
    static string listener;
    static bool interstitialLoaded;

    static AppLovin() { StandIn.Resetting += () => { listener = null; interstitialLoaded = false; }; }

    static void Send(string ev) => GameObject.Find(listener)?.SendMessage("onAppLovinEventReceived", ev);

    static void Load(string what, string loaded, string failed, Action onLoaded = null)
        => AdStandIn.Load("AppLovin", what, () => { onLoaded?.Invoke(); Send(loaded); }, () => Send(failed));

    public static void InitializeSdk() => Debug.Log("AppLovin: initialise");
    public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;
    public static void ShowAd() => Load("show banner", "LOADEDBANNER", "LOADBANNERFAILED");
    public static void PreloadInterstitial() => Load("preload interstitial", "LOADEDINTER", "LOADINTERFAILED", () => interstitialLoaded = true);
    public static void LoadRewardedInterstitial() => Load("load rewarded", "LOADEDREWARDED", "LOADREWARDEDFAILED");
    public static bool HasPreloadedInterstitial() => interstitialLoaded;

    public static void ShowInterstitial()
    {
        Debug.Log("AppLovin: show interstitial");
        interstitialLoaded = false;
        AdStandIn.Later(() => { Send("DISPLAYEDINTER"); Send("HIDDENINTER"); });
    }
}

namespace ChartboostSDK
{
    public enum CBImpressionError { NoAdFound }

    public class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public static readonly CBLocation Default = new CBLocation("Default");
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        /// <summary>
        /// This stub keeps one cache per kind whatever the location; Chartboost caches each
        /// location separately.
        /// </summary>
        static readonly HashSet<string> cached = new HashSet<string>();
        public static event Action<bool> didInitialize;
        public static event Action<CBLocation> didCacheInterstitial, didCloseInterstitial, didDismissInterstitial;
        public static event Action<CBLocation> didCacheMoreApps, didCloseMoreApps, didDismissMoreApps;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps;

        static Chartboost()
        {
            StandIn.Resetting += () =>
            {
                cached.Clear();
                didInitialize = null;
                didCacheInterstitial = didCloseInterstitial = didDismissInterstitial = null;
                didCacheMoreApps = didCloseMoreApps = didDismissMoreApps = null;
                didFailToLoadInterstitial = didFailToLoadMoreApps = null;
            };
        }

        public static void Init()
        {
            Debug.Log("Chartboost: initialise");
            AdStandIn.Later(() => didInitialize?.Invoke(true));
        }

        static void Cache(string kind, CBLocation location, Action<CBLocation> done, Action<CBLocation, CBImpressionError> failed)
            => AdStandIn.Load("Chartboost", "cache " + kind + " " + location,
                () => { cached.Add(kind); done?.Invoke(location); },
                () => failed?.Invoke(location, CBImpressionError.NoAdFound));

        static void Show(string kind, CBLocation location, Action<CBLocation> dismissed, Action<CBLocation> closed)
        {
            Debug.Log("Chartboost: show " + kind + " " + location);
            cached.Remove(kind);
            AdStandIn.Later(() => { dismissed?.Invoke(location); closed?.Invoke(location); });
        }

        public static void cacheInterstitial(CBLocation location) => Cache("interstitial", location, didCacheInterstitial, didFailToLoadInterstitial);
        public static bool hasInterstitial(CBLocation location) => cached.Contains("interstitial");
        public static void showInterstitial(CBLocation location) => Show("interstitial", location, didDismissInterstitial, didCloseInterstitial);
        public static void cacheMoreApps(CBLocation location) => Cache("more apps", location, didCacheMoreApps, didFailToLoadMoreApps);
        public static bool hasMoreApps(CBLocation location) => cached.Contains("more apps");
        public static void showMoreApps(CBLocation location) => Show("more apps", location, didDismissMoreApps, didCloseMoreApps);
    }
}

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView;
    public double TimeWatched, TotalDuration;
}

public static class Vungle
{
    public static event Action<bool> adPlayableEvent;
    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<double, double> onAdViewedEvent;

    static Vungle()
    {
        StandIn.Resetting += () => { adPlayableEvent = null; onAdStartedEvent = null; onAdFinishedEvent = null; onAdViewedEvent = null; };
    }

    static void Cache() => AdStandIn.Load("Vungle", "cache ad", () => adPlayableEvent?.Invoke(true), () => adPlayableEvent?.Invoke(false));

    public static void init(string appId) => Cache();

    public static void playAd()
    {
        Debug.Log("Vungle: play ad");
        AdStandIn.Later(() =>
        {
            onAdStartedEvent?.Invoke();
            // This stub always reports a completed 15-of-15 view; Vungle reports the time actually
            // watched.
            onAdViewedEvent?.Invoke(15, 15);
            onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = 15, TotalDuration = 15 });
            Cache();
        });
    }

    public static void onPause() => Debug.Log("Vungle: pause");
    public static void onResume() => Debug.Log("Vungle: resume");
}

namespace AdColony
{
    public class Zone { public string Identifier; }
    public class InterstitialAd { public string ZoneId; public bool Expired; }

    public static class Ads
    {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial, OnOpened, OnClosed, OnExpiring;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<string, bool, string, int> OnRewardGranted;

        static Ads()
        {
            StandIn.Resetting += () =>
            {
                OnConfigurationCompleted = null;
                OnRequestInterstitial = OnOpened = OnClosed = OnExpiring = null;
                OnRequestInterstitialFailed = null;
                OnRewardGranted = null;
            };
        }

        public static void Configure(string appId, params string[] zoneIds) => AdStandIn.Load("AdColony", "configure " + appId,
            () => OnConfigurationCompleted?.Invoke(zoneIds.Select(z => new Zone { Identifier = z }).ToList()),
            () => OnConfigurationCompleted?.Invoke(null));

        public static void RequestInterstitialAd(string zoneId) => AdStandIn.Load("AdColony", "request interstitial " + zoneId,
            () => OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId }), () => OnRequestInterstitialFailed?.Invoke());

        public static void ShowAd(InterstitialAd ad)
        {
            Debug.Log("AdColony: show interstitial " + ad.ZoneId);
            AdStandIn.Later(() => { OnOpened?.Invoke(ad); OnClosed?.Invoke(ad); });
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        static bool initialised;
        static Advertisement() { StandIn.Resetting += () => initialised = false; }

        public static void Initialize(string gameId)
        {
            Debug.Log("UnityAds: initialise " + gameId);
            AdStandIn.Later(() => initialised = true);
        }

        public static bool IsReady() => initialised && !AdStandIn.NoFill("UnityAds");

        public static void Show(ShowOptions options)
        {
            Debug.Log("UnityAds: show video");
            // This stub always reports Finished; Unity Ads also reports Skipped or Failed.
            AdStandIn.Later(() => options?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}

namespace Analytics
{
    public static class FlurryAndroid
    {
        public static void Init(string apiKey) => Debug.Log("Flurry: initialise");
        public static void OnStartSession() => Debug.Log("Flurry: start session");
        public static void OnEndSession() => Debug.Log("Flurry: end session");
        public static void LogEvent(string eventName) => Debug.Log("Flurry: event " + eventName);
    }
}
