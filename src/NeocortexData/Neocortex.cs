/*
 * Mediates ads across several networks. Static entry points turn a game event's placement into an
 * ad type, then walk the channels in enum order until one shows a cached ad or is asked to load
 * one. The single instance is built on first use. Init wires every network's callbacks to one
 * NCAdsEventHandler object and starts the networks, but only when Unity reports the network
 * reachable at that moment. Channels that load on request leave the type waiting in awaited.
 * HandleAdSuccess and HandleAdFailedFallBack take their later answers, and a failure resumes the
 * walk at the order after the one stored in fallBack.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;
using Dorvilio;
using GoogleMobileAds.Api;
using Channel = NeocortexData.NeocortexFallBack.AdChannelEnum;
using AdType = NeocortexData.NeocortexFallBack.AdTypeEnum;

namespace NeocortexData
{
    /// <summary>
    /// The ad mediation (NCV4). Each game event asks for the ad its placement names through the
    /// channels in AdChannelEnum's order, skipping those that do not serve the type; fallBack
    /// records the order last tried and whether the whole chain failed, per type.
    /// NCAdsEventHandler answers the networks' callbacks.
    /// </summary>
    public class Neocortex
    {
        /// <summary>
        /// UPPERMIDDLE asks for a banner. Every other placement asks for a full-screen ad.
        /// </summary>
        public enum AdPlacement { UPPERMIDDLE, MidRoll, GAMEOVER_POPUP }

        const string AdMobBannerId = "YOUR_ADMOB_BANNER_ID";
        const string AdMobFullId = "YOUR_ADMOB_INTERSTITIAL_ID";
        const string FbBannerId = "YOUR_FB_BANNER_PLACEMENT_ID";
        const string FbFullId = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";
        const string VungleAppId = "YOUR_VUNGLE_APP_ID";
        const string AdColonyAppId = "YOUR_ADCOLONY_APP_ID";
        const string AdColonyZoneId = "YOUR_ADCOLONY_ZONE_ID";
        const string DorvilioAppId = "YOUR_DORVILIO_APP_ID";
        const string DorvilioKey = "YOUR_DORVILIO_SECURITY_KEY";
        const string UnityAdsGameId = "YOUR_UNITY_ADS_GAME_ID";

        /// <summary>
        /// Assigned by getInstance on first use, and every static entry point goes through it.
        /// </summary>
        public static Neocortex mInstance;
        /// <summary>
        /// The placement of the latest placement request. showMoreAppsG leaves it unchanged.
        /// </summary>
        public static AdPlacement requestedAdPosition;
        public static string flurryID = "YOUR_FLURRY_API_KEY";

        /// <summary>
        /// Set once in Init. While it is false, RequestAd returns at once, and an offline Init sets
        /// up no network.
        /// </summary>
        public bool isInternetAvailable;
        public AudienceNetwork.AdPosition fb_banner_position = AudienceNetwork.AdPosition.TOP;
        public AudienceNetwork.AdView fbAdview;
        public AudienceNetwork.InterstitialAd fbInterstitialview;
        public InterstitialAd admobFullView;
        /// <summary>
        /// Holds, per ad type, the channel order last tried and whether the whole chain failed.
        /// </summary>
        public readonly NeocortexFallBack fallBack = new NeocortexFallBack();

        BannerView admobBannerView;
        /// <summary>
        /// This one object receives every network's callbacks.
        /// </summary>
        NCAdsEventHandler handler;
        // The channel each ad type waits on for a late answer; a failure from any other is stale.
        readonly Channel?[] awaited = new Channel?[Enum.GetValues(typeof(AdType)).Length];

        /// <summary>
        /// mInstance is assigned before Init runs, so any getInstance call made during Init gets
        /// this same instance instead of building another.
        /// </summary>
        public static Neocortex getInstance()
        {
            if (mInstance == null)
            {
                mInstance = new Neocortex();
                mInstance.Init();
            }
            return mInstance;
        }

        public static void onMainMenuG(AdPlacement placement) { getInstance().RequestAd(placement); }
        public static void onPauseMenuG(AdPlacement placement) { getInstance().RequestAd(placement); }
        public static void onPlayingG(AdPlacement placement) { getInstance().RequestAd(placement); }
        public static void onGameoverG(AdPlacement placement) { getInstance().RequestAd(placement); }

        /// <summary>
        /// getInstance runs first, so mInstance exists when the next line uses it directly. The
        /// event is logged only when online, but the ad is requested either way, and RequestAd then
        /// checks the same flag.
        /// </summary>
        public static void onCustomEventG(string eventName, AdPlacement placement)
        {
            if (getInstance().isInternetAvailable)
                Analytics.FlurryAndroid.LogEvent(eventName);
            mInstance.RequestAd(placement);
        }

        public static void showMoreAppsG()
        {
            getInstance().RequestAd(AdType.AdTypeMore, 0);
        }

        /// <summary>
        /// The handler object is made before the online check, so it exists even offline. Each
        /// network's callbacks are bound to it before that network is started.
        /// </summary>
        void Init()
        {
            isInternetAvailable = Application.internetReachability != NetworkReachability.NotReachable;
            handler = new GameObject("NCAdsEventHandler").AddComponent<NCAdsEventHandler>();
            if (!isInternetAvailable)
                return;

            admobBannerView = new BannerView(AdMobBannerId, AdSize.Banner, AdPosition.Top);
            admobBannerView.OnAdLoaded += handler.HandleAdMobBannerAdLoaded;
            admobBannerView.OnAdFailedToLoad += handler.HandleAdMobBannerAdFailedToLoad;
            admobFullView = new InterstitialAd(AdMobFullId);
            admobFullView.OnAdLoaded += handler.HandleAdMobFullAdLoaded;
            admobFullView.OnAdFailedToLoad += handler.HandleAdMobFullAdFailedToLoad;
            admobFullView.OnAdClosed += handler.HandleAdMobFullAdclosed;
            // The AdMob interstitial, Chartboost's interstitial and more-apps, AppLovin's
            // interstitial and the AdColony ad are all requested here, so Ask can find them ready
            // on the first game event.
            admobFullView.LoadAd(new AdRequest.Builder().Build());

            fbAdview = new AudienceNetwork.AdView(FbBannerId, AudienceNetwork.AdSize.BANNER_HEIGHT_50);
            fbAdview.AdViewDidLoad = handler.AdViewDidLoad_fb;
            fbAdview.AdViewDidFailWithError = handler.AdViewDidFailWithError_fb;
            fbAdview.AdViewWillLogImpression = handler.AdViewWillLogImpression_fb;
            fbAdview.AdViewDidClick = handler.AdViewDidClick_fb;
            fbInterstitialview = new AudienceNetwork.InterstitialAd(FbFullId);
            fbInterstitialview.InterstitialAdDidLoad = handler.InterstitialAdDidLoad_fb;
            fbInterstitialview.InterstitialAdDidFailWithError = handler.InterstitialAdDidFailWithError_fb;
            fbInterstitialview.InterstitialAdWillLogImpression = handler.InterstitialAdWillLogImpression_fb;
            fbInterstitialview.InterstitialAdDidClick = handler.InterstitialAdDidClick_fb;

            AppLovin.InitializeSdk();
            // AppLovin gets the handler object's name rather than a delegate.
            AppLovin.SetUnityAdListener(handler.gameObject.name);
            AppLovin.PreloadInterstitial();
            AppLovin.LoadRewardedInterstitial();

            Chartboost.didInitialize += handler.didInitialised;
            Chartboost.didCacheInterstitial += handler.didCacheInterstitial;
            Chartboost.didCloseInterstitial += handler.didCloseInterstitial;
            Chartboost.didDismissInterstitial += handler.didDismissInterstitial;
            Chartboost.didFailToLoadInterstitial += handler.didfailedToLoadInterstitial;
            Chartboost.didCacheMoreApps += handler.didCacheMoreApp;
            Chartboost.didCloseMoreApps += handler.didCloseMoreApp;
            Chartboost.didDismissMoreApps += handler.didDismissMoreApp;
            Chartboost.didFailToLoadMoreApps += handler.didfailedToLoadMoreApp;
            Chartboost.Init();
            Chartboost.cacheInterstitial(CBLocation.Default);
            Chartboost.cacheMoreApps(CBLocation.Default);

            Vungle.adPlayableEvent += handler.adPlayableEvent;
            Vungle.onAdStartedEvent += handler.onAdStartedEvent;
            Vungle.onAdFinishedEvent += handler.onAdFinishedEvent;
            Vungle.onAdViewedEvent += handler.onAdViewedEvent;
            Vungle.init(VungleAppId);

            AdColony.Ads.OnConfigurationCompleted += handler.OnConfigurationCompleted;
            AdColony.Ads.OnRequestInterstitial += handler.OnRequestInterstitialSuccess;
            AdColony.Ads.OnRequestInterstitialFailed += handler.OnRequestInterstitialFailed;
            AdColony.Ads.OnOpened += handler.OnAdOpened;
            AdColony.Ads.OnClosed += handler.OnClosed;
            AdColony.Ads.OnExpiring += handler.OnExpiring;
            AdColony.Ads.OnRewardGranted += handler.AdcolonyGratification;
            AdColony.Ads.Configure(AdColonyAppId, AdColonyZoneId);
            RequestAdcolonyAd_NonRewarded();

            // Dispatcher events are bound before InitDorvilio, so the initialised message already
            // has a receiver.
            DorvilioDispatcher dispatcher = DorvilioManager.Dispatcher;
            dispatcher.OnDorvilioInitialisedEvent += handler.OnDorvilioInitialisedEvent;
            dispatcher.OnAdCachedEvent += handler.OnAdCached;
            dispatcher.OnAdCachingFailedEvent += handler.OnAdCachingFailed;
            dispatcher.OnAdDisplayedEvent += handler.OnAdDisplayed;
            dispatcher.OnAdCompletedEvent += handler.OnAdCompleted;
            dispatcher.OnAdSkippedEvent += handler.OnAdSkipped;
            dispatcher.OnAdClosedEvent += handler.OnAdClosed;
            dispatcher.OnAdGratifiedEvent += handler.OnAdGratified;
            DorvilioManager.InitDorvilio(new DorvilioConfig { ApplicationId = DorvilioAppId, SecurityKey = DorvilioKey });

            Advertisement.Initialize(UnityAdsGameId);

            Analytics.FlurryAndroid.Init(flurryID);
            Analytics.FlurryAndroid.OnStartSession();
        }

        public void RequestAdcolonyAd_NonRewarded()
        {
            AdColony.Ads.RequestInterstitialAd(AdColonyZoneId);
        }

        public void CacheDorvilioInterstitialAd()
        {
            DorvilioManager.CacheAd(DorvilioAd("interstitial"));
        }

        public void CacheDorvilioVideoAd()
        {
            DorvilioManager.CacheAd(DorvilioAd("video"));
        }

        /// <summary>
        /// Cached and shown Dorvilio ads use this same config: non-rewarded, skippable, with a
        /// DefaultSkipTime of 5. Only the screen name differs.
        /// </summary>
        static AdConfig DorvilioAd(string screenName)
        {
            return new AdConfig { ScreenName = screenName, IsRewarded = false, ShouldAllowSkip = true, DefaultSkipTime = 5 };
        }

        void RequestAd(AdPlacement placement)
        {
            requestedAdPosition = placement;
            // A placement request always starts the walk at order 0.
            RequestAd(placement == AdPlacement.UPPERMIDDLE ? AdType.AdTypeBanner : AdType.AdTypeFull, 0);
        }

        /// <summary>
        /// Tries the channels from this order on. A channel that answers later is asked and the
        /// chain waits for its callback; a cached ad is shown; one that has nothing moves it on.
        /// </summary>
        void RequestAd(AdType type, int fromOrder)
        {
            if (!isInternetAvailable)
                return;
            // Clearing the awaited channel first makes a late failure from an earlier request's
            // channel stale, so it cannot restart this walk.
            awaited[(int)type] = null;
            // Casting the loop counter to Channel makes the enum's value order the priority order.
            // Channels must therefore be numbered from 0 with no gaps.
            for (int order = fromOrder; order < Enum.GetValues(typeof(Channel)).Length; order++)
            {
                Channel channel = (Channel)order;
                bool? asked = Ask(channel, type);
                // A channel that does not serve the type is skipped and not recorded as the last
                // order.
                if (asked == null)
                    continue;
                SetLastOrder(type, order);
                // False (nothing ready) keeps the walk going. For example, if orders 0 and 1 have
                // nothing cached for a full ad and order 2 is AdChannelFb, the last order becomes
                // 2, Fb is awaited and the method returns. If Fb then fails,
                // HandleAdFailedFallBack resumes at order 3.
                if (asked == true)
                    return;
            }
            // Reached only when no channel showed an ad or was asked for one. Any type other than
            // banner, full or more gets null from every Ask and always ends here.
            SetFailed(type, true);
        }

        /// <summary>
        /// Null when the channel does not serve the type, true when it showed an ad or was asked
        /// for one, false when it has none ready.
        /// </summary>
        bool? Ask(Channel channel, AdType type)
        {
            // Banners load on request, so each banner channel returns true and the chain waits for
            // its callback. The walk therefore stops at whichever of AdMob, AppLovin and Fb comes
            // first in enum order.
            if (type == AdType.AdTypeBanner)
            {
                switch (channel)
                {
                    case Channel.AdChannelAdMob: admobBannerView.LoadAd(new AdRequest.Builder().Build()); break;
                    case Channel.AdChannelAppLovin: AppLovin.ShowAd(); handler.startTimerApplovin(); break;
                    case Channel.AdChannelFb: fbAdview.LoadAd(); break;
                    default: return null;
                }
                awaited[(int)type] = channel;
                return true;
            }
            if (type == AdType.AdTypeMore)
            {
                // Only Chartboost serves more-apps.
                if (channel != Channel.AdChannelChartboost)
                    return null;
                return Show(channel, type, Chartboost.hasMoreApps(CBLocation.Default), () => Chartboost.showMoreApps(CBLocation.Default));
            }
            if (type != AdType.AdTypeFull)
                return null;
            switch (channel)
            {
                case Channel.AdChannelAdMob: return Show(channel, type, admobFullView.IsLoaded(), admobFullView.Show);
                case Channel.AdChannelAppLovin: return Show(channel, type, AppLovin.HasPreloadedInterstitial(), AppLovin.ShowInterstitial);
                case Channel.AdChannelChartboost: return Show(channel, type, Chartboost.hasInterstitial(CBLocation.Default), () => Chartboost.showInterstitial(CBLocation.Default));
                case Channel.AdChannelVungle: return Show(channel, type, handler.IsVungleAdAvailable, Vungle.playAd);
                case Channel.AdChannelAdcolony: return Show(channel, type, handler.IsAdcolonyAdAvailable, () => AdColony.Ads.ShowAd(handler.AdcolonyAd));
                // The Fb interstitial has no ready check here. It is loaded and awaited the way a
                // banner is.
                case Channel.AdChannelFb:
                    fbInterstitialview.LoadAd();
                    awaited[(int)type] = channel;
                    return true;
                case Channel.AdChannelDorvilio:
                    // Dorvilio counts as ready when either its interstitial or its video is
                    // loaded. When both are loaded, it shows the interstitial.
                    return Show(channel, type, handler.IsDorvilioInterstitialLoaded || handler.IsDorvilioVideoLoaded,
                        () => DorvilioManager.ShowAd(DorvilioAd(handler.IsDorvilioInterstitialLoaded ? "interstitial" : "video")));
                case Channel.AdChannelUnityads:
                    return Show(channel, type, Advertisement.IsReady(), () => Advertisement.Show(new ShowOptions { resultCallback = handler.HandleShowResult }));
                default: return null;
            }
        }

        /// <summary>
        /// Shows only a ready ad, then reports success, which clears the type's failed flag. A
        /// channel shown here is never recorded as awaited.
        /// </summary>
        bool Show(Channel channel, AdType type, bool ready, Action show)
        {
            if (!ready)
                return false;
            show();
            HandleAdSuccess(channel, type);
            return true;
        }

        /// <summary>
        /// Moves the chain on from the order last tried when the channel it waits on has failed;
        /// a late failure from any other channel changes nothing.
        /// </summary>
        public void HandleAdFailedFallBack(Channel channel, AdType type, AdPlacement placement)
        {
            // When nothing is awaited for the type, the nullable comparison sends every failure
            // back here.
            if (awaited[(int)type] != channel)
                return;
            requestedAdPosition = placement;
            // If the failed channel was last in the order, the loop starts past the end and the
            // type is marked failed.
            RequestAd(type, LastOrder(type) + 1);
        }

        /// <summary>
        /// Public, so a late load success for an awaited channel can be reported too. Clearing
        /// awaited makes a later failure from that channel change nothing.
        /// </summary>
        public void HandleAdSuccess(Channel channel, AdType type)
        {
            if (awaited[(int)type] == channel)
                awaited[(int)type] = null;
            SetFailed(type, false);
        }

        /// <summary>
        /// LastOrder, SetLastOrder and SetFailed map each type to its slot in fallBack. Any type
        /// other than banner, full or more uses the video slot.
        /// </summary>
        int LastOrder(AdType type)
        {
            switch (type)
            {
                case AdType.AdTypeBanner: return fallBack.getLastBannerFallBackOrder();
                case AdType.AdTypeFull: return fallBack.getLastFullFallBackOrder();
                case AdType.AdTypeMore: return fallBack.getLastMoreFallBackOrder();
                default: return fallBack.getLastVideoFallBackOrder();
            }
        }

        void SetLastOrder(AdType type, int order)
        {
            switch (type)
            {
                case AdType.AdTypeBanner: fallBack.setLastBannerFallBackOrder(order); break;
                case AdType.AdTypeFull: fallBack.setLastFullFallBackOrder(order); break;
                case AdType.AdTypeMore: fallBack.setLastMoreFallBackOrder(order); break;
                default: fallBack.setLastVideoFallBackOrder(order); break;
            }
        }

        void SetFailed(AdType type, bool failed)
        {
            switch (type)
            {
                case AdType.AdTypeBanner: fallBack.setIsBannerFallBackFailed(failed); break;
                case AdType.AdTypeFull: fallBack.setIsFullFallBackFailed(failed); break;
                case AdType.AdTypeMore: fallBack.setIsMoreFallBackFailed(failed); break;
                default: fallBack.setIsVideoFallBackFailed(failed); break;
            }
        }
    }
}
