using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ChartboostSDK;
using GreedyGame.Runtime;
using System.Linq;
using System;
using UnityEngine.Advertisements;
using AdColony;

public class NCAdsEventHandler: MonoBehaviour {
    public bool isDorvilioInitialised = false;
    public int _currentAdFormatDorvilio = 0;

    public string _currentScreenNameDorvilio = "";
    public InterstitialAd AdcolonyAd;

    public bool IsVungleAdAvailable=false;
    public bool IsAdcolonyAdAvailable = false;

    
    public static NCAdsEventHandler instance;
    public static NeocortexData.Neocortex _mInstance;
    public bool IsDorvilioInterstitialLoaded = false;
    public bool IsDorvilioVideoLoaded = false;
	#region Unity lifecycle



	private void Awake()
	{
        instance = this; DontDestroyOnLoad(this);
    }

	private void Start()
    {
        _mInstance = NeocortexData.Neocortex.getInstance();      
    }

    private void Update()
    {
    }

    #endregion

    #region AppLovin TimerCallBack
    public void startTimerApplovin()
    {
        StartCoroutine("ApplovinTimer");
    }

    IEnumerator ApplovinTimer()
    {
        yield return new WaitForSeconds(15);
        _mInstance.HandleAdFailedFallBack(NeocortexData.NeocortexFallBack.AdChannelEnum.AdChannelAppLovin, NeocortexData.NeocortexFallBack.AdTypeEnum.AdTypeBanner, NeocortexData.Neocortex.requestedAdPosition);
    }

    #endregion

    #region FBCallBack
    public void AdViewDidLoad_fb()
    {
        Debug.Log("[NCV4] fb Ad view loaded.");
        FBBanner.ShowAd(_mInstance.fb_banner_position, _mInstance.fbAdview);
       
        _mInstance.HandleAdSuccess(NeocortexData.NeocortexFallBack.AdChannelEnum.AdChannelFb, NeocortexData.NeocortexFallBack.AdTypeEnum.AdTypeBanner);
    }

    public void AdViewDidFailWithError_fb(string error)
    {
        Debug.Log("[NCV4] fb Ad view failed to load with error: " + error);
        _mInstance.HandleAdFailedFallBack(NeocortexData.NeocortexFallBack.AdChannelEnum.AdChannelFb, NeocortexData.NeocortexFallBack.AdTypeEnum.AdTypeBanner, NeocortexData.Neocortex.requestedAdPosition);
    }

    public void AdViewWillLogImpression_fb()
    {
        Debug.Log("[NCV4] fb Ad view logged impression.");
    }

    public void AdViewDidClick_fb() { Debug.Log("[NCV4] fb Banner ad clicked");  }

    public void InterstitialAdDidLoad_fb()
    {
         Debug.Log("[NCV4] fb Interstitial ad loaded.");
        FBFullScreen.ShowAd(_mInstance.fbInterstitialview);
        _mInstance.HandleAdSuccess(NeocortexData.NeocortexFallBack.AdChannelEnum.AdChannelFb, NeocortexData.NeocortexFallBack.AdTypeEnum.AdTypeFull);
    }

    public void InterstitialAdDidFailWithError_fb(string error)
    {
        Debug.Log("[NCV4] fb Interstitial ad failed to load with error: " + error);
        _mInstance.HandleAdFailedFallBack(NeocortexData.NeocortexFallBack.AdChannelEnum.AdChannelFb, NeocortexData.NeocortexFallBack.AdTypeEnum.AdTypeFull, NeocortexData.Neocortex.requestedAdPosition);
    }

    public void InterstitialAdWillLogImpression_fb()
    {
        Debug.Log("[NCV4] fb Interstitial ad logged impression.");
    }

    public void InterstitialAdDidClick_fb() { Debug.Log("[NCV4] fb Interstitial ad clicked."); }
  
	#endregion

	#region FLURRY CALLBACK

	private void OnApplicationPause(bool pauseStatus)
	{
        if (pauseStatus == true)
        {
            if (NeocortexData.Neocortex.mInstance.isInternetAvailable)
            {
#if UNITY_ANDROID
                Analytics.FlurryAndroid.OnEndSession();
                  Vungle.onPause();
#endif
            }
        }
        else 
        {
                if (NeocortexData.Neocortex.mInstance.isInternetAvailable)
            {
                    Analytics.FlurryAndroid.Init(NeocortexData.Neocortex.flurryID);
                    Analytics.FlurryAndroid.OnStartSession();
                    Vungle.onResume();
            }          

        }
       
    }
    void OnApplicationQuit()
    {
        Dorvilio.DorvilioManager.EndSession();
        Analytics.FlurryAndroid.OnEndSession();
    }
	#endregion

    #region AppLovin CALLBACK 


     private void onAppLovinEventReceived(string ev)
    {

        Debug.Log("[NCV4] AppLovin callback --" + ev);
            
        /*** Interstitial Display Callback ***/
        if (ev.Contains("DISPLAYEDINTER"))
        {
             Debug.Log("[NCV4] applovin interstitial showing");
          
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            AppLovin.PreloadInterstitial();

            Debug.Log("[NCV4] applovin HIDDENINTER event received");
        }


        /*** Interstitial Fail Callback ***/
        if (ev.Contains("LOADEDINTER"))
        {
            Debug.Log("[NCV4] AppLovin Loaded ");
        }
        else if (string.Equals(ev,"LOADINTERFAILED"))
        {
            Debug.Log("[NCV4] AppLovin LOADINTERFAILED");

         
        }

         /*** BANNER FAIL CALLBACK ***/
        else if (string.Equals(ev,"LOADBANNERFAILED"))
        {
            Debug.Log("[NCV4] AppLovin Banner Fail");
            
        }

          /*** Banner success Callback ***/
        else if (string.Equals(ev,"LOADEDBANNER"))
        {
          
            Debug.Log("[NCV4] AppLovin Banner Success");

            
             _mInstance.HandleAdSuccess(NeocortexData.NeocortexFallBack.AdChannelEnum.AdChannelAppLovin, NeocortexData.NeocortexFallBack.AdTypeEnum.AdTypeBanner);
        }
      
        /*** Rewarded CallBack ***/
        /*** REWARD APPROVED CALLBACK ***/
        if (ev.Contains("REWARDAPPROVED"))
        {
               Debug.Log("[NCV4] Applovin have approved " + ev);

        }
        if (ev.Contains("REWARDREJECTED"))
        {
            Debug.Log("[NCV4] Applovin have " + ev);
        }
        if (ev.Contains("USERCLOSEDEARLY"))
        {
          Debug.Log("[NCV4] Applovin closed " + ev);
        }

        /*** REWARD APPROVED INFO CALLBACK ***/
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            string[] parts = ev.Split('|');

            double rewardAmount = double.Parse(parts[1]);
            string rewardCurrency = parts[2];

            Debug.Log("[NCV4] Applovin Ads Event Reward Approved info" + ev);

        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
             Debug.Log("[NCV4] Applovin Ads Event LOADEDREWARDED" + ev);
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            Debug.Log("[NCV4] Applovin Ads Event LOADREWARDEDFAILED" + ev);
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial();

           Debug.Log("[NCV4] Applovin Ads Event HIDDENREWARDED" + ev);
        }

    }
    #endregion

    #region ADMOB CALLBACK
    public void HandleAdMobFullAdclosed(object sender, EventArgs args)
    {
        Debug.Log("[NCV4] admob fullscreen ad Closed : ");
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();

        _mInstance.admobFullView.LoadAd(request);

    }
    public void HandleAdMobFullAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("[NCV4] admob fullscreen ad loaded : ");
    }
    public void HandleAdMobBannerAdLoaded(object sender, EventArgs args)
    {

        Debug.Log("[NCV4]  admob banner ad loaded : ");
        _mInstance.HandleAdSuccess(NeocortexData.NeocortexFallBack.AdChannelEnum.AdChannelAdMob, NeocortexData.NeocortexFallBack.AdTypeEnum.AdTypeBanner);
           
    }

    public void HandleAdMobFullAdFailedToLoad( object sender,GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        Debug.Log("[NCV4]  admob fullscreen ad failed : " + args.Message);

        
     }
    public void HandleAdMobBannerAdFailedToLoad( object sender,GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {

        Debug.Log("[NCV4]  admob banner ad failed : " + args.Message);
        _mInstance.HandleAdFailedFallBack(NeocortexData.NeocortexFallBack.AdChannelEnum.AdChannelAdMob, NeocortexData.NeocortexFallBack.AdTypeEnum.AdTypeBanner, NeocortexData.Neocortex.requestedAdPosition);

    }
    #endregion

    #region Vungle
public void adPlayableEvent(bool isplayable)
	{
        IsVungleAdAvailable = isplayable;
        if (isplayable)
        {
            Debug.Log("[NCV4] Vungle Ad is ready to show");
        }
        else
        {
            Debug.Log("[NCV4] Vungle Ad is NOT ready to show");
        }
         
    }

    public void onAdStartedEvent()
    {
        IsVungleAdAvailable = false;
        Debug.Log("[NCV4]  Vungle onAdStartedEvent");
    }

    public void onAdFinishedEvent(AdFinishedEventArgs ev)
    {
        Debug.Log("[NCV4] Vungle ad closed ");
    }

    public void onAdViewedEvent(double watched, double length)
    {
        
        Debug.Log("[NCV4]  Vungle onAdViewedEvent. watched: " + watched + ", length: " + length);
    }

	#endregion

    #region ChartBoost
   
   
    public void didCloseInterstitial(CBLocation obj)
	{
        Debug.Log("[NCV4] chartboost interstitial has closed ");
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    public void didDismissInterstitial(CBLocation obj)
    {
        Debug.Log("[NCV4] chartboost interstitial has Dissmissed ");
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    public void didCacheInterstitial(CBLocation obj)
    {
        Debug.Log("[NCV4] chartboost interstitial cached  ");
    }

    public void didfailedToLoadInterstitial(CBLocation obj, CBImpressionError err)
    {
        Debug.Log("[NCV4] chartboost interstitial  failed to load " + err);
    }


    public void didInitialised(bool val)
    {
        Debug.Log("[NCV4] chartboost SDK has initialised or not  : "+val);
    }

    //MOREAPPS
    public void didCloseMoreApp(CBLocation obj)
    {
        Debug.Log("[NCV4] chartboost moreapps has closed ");
        Chartboost.cacheMoreApps(CBLocation.Default);
    }

    public void didDismissMoreApp(CBLocation obj)
    {
        Debug.Log("[NCV4] chartboost moreapps has Dissmissed ");
        Chartboost.cacheMoreApps(CBLocation.Default);
    }

    public void didCacheMoreApp(CBLocation obj)
    {
        Debug.Log("[NCV4] chartboost moreapps cached  ");
    }

    public void didfailedToLoadMoreApp(CBLocation obj, CBImpressionError err)
    {
        Debug.Log("[NCV4] chartboost moreapps  failed to load " + err);
    }
    #endregion

    #region Adcolony

	public void OnConfigurationCompleted(List<Zone> zones_)
	{
        if(zones_ == null|| zones_.Count <= 0)
        {
            Debug.Log("[NCV4] Unable to configure Adcolony");
        }
        else
        {
            Debug.Log("[NCV4] Adcolony Successfully configured");
        }
	}

    public void OnRequestInterstitialSuccess(InterstitialAd ad)
	{
        AdcolonyAd = ad;
        IsAdcolonyAdAvailable = true;
        Debug.Log("[NCV4] Adcolony Successfully requested ad... show the play ad where required");
    }


    public void OnRequestInterstitialFailed()
    {
        IsAdcolonyAdAvailable = false;
        Debug.Log("[NCV4] Adcolony  requested ad Failed ..");
    }

    public void OnAdOpened(InterstitialAd ad_)
    {
        IsAdcolonyAdAvailable = false;
        Debug.Log("[NCV4] Adcolony Ad opened");
    }

    public void OnClosed(InterstitialAd ad_)
	{
        IsAdcolonyAdAvailable = false;
        Debug.LogFormat("[NCV4] AdColony.Ads.OnClosed called, expired: " + ad_.Expired);
       
            NeocortexData.Neocortex.mInstance.RequestAdcolonyAd_NonRewarded();

    }

    public void OnExpiring(InterstitialAd ad_)
	{
        AdcolonyAd= null;
        IsAdcolonyAdAvailable = false;
        Debug.Log("[NCV4] Adcolony Current ad expired");
        NeocortexData.Neocortex.mInstance.RequestAdcolonyAd_NonRewarded();
    }
    public void AdcolonyGratification(string zoneId, bool success, string name, int amount)
    {
        Debug.LogFormat("AdColony.Ads.OnRewardGranted called\n\tzoneId: {0}\n\tsuccess: {1}\n\tname: {2}\n\tamount: {3}", zoneId, success, name, amount);
    }

    #endregion  


  #region Dorvilio

    // Called when Dorvilio SDK has been initialised successfully
    public void OnDorvilioInitialisedEvent(bool done, string txt)
    
    {Debug.Log("[NCV4] Done"+ done + "txt" + txt); if (done)
        {
            isDorvilioInitialised = true;
            Dorvilio.DorvilioManager.StartSession();
            NeocortexData.Neocortex.mInstance.CacheDorvilioInterstitialAd();
            NeocortexData.Neocortex.mInstance.CacheDorvilioVideoAd();
        } }

    // Called when an ad has been cached successfully
    public void OnAdCached(Dorvilio.AdConfig adConfig, float vc)
    { Debug.Log("[NCV4] Dorvilio Ad Cached " + _currentAdFormatDorvilio+ " adconfig ad format:"+adConfig.AdFormat);
        Debug.Log("[NCV4] Dorvilio" + (adConfig.IsRewarded ? "rewarded" : "non-rewarded") + " ad is cached for " + adConfig.ScreenName + ", associated vc is " + vc); if(!adConfig.IsRewarded && adConfig.ScreenName== "interstitial") { IsDorvilioInterstitialLoaded = true; }else if(!adConfig.IsRewarded && adConfig.ScreenName == "video") { IsDorvilioVideoLoaded = true; } }

    // Called when an ad has failed to cache
    public void OnAdCachingFailed(Dorvilio.AdConfig adConfig, string message)
    { Debug.Log("[NCV4] Dorvilio" + (adConfig.IsRewarded ? "rewarded" : "non-rewarded") + " ad caching failed for " + adConfig.ScreenName + "! message: " + message);
        if (!adConfig.IsRewarded && adConfig.ScreenName == "interstitial") { IsDorvilioInterstitialLoaded = false; }
        else if (!adConfig.IsRewarded && adConfig.ScreenName == "video") { IsDorvilioVideoLoaded = false; }
    }
    // Called when the ad has been displayed
    public void OnAdDisplayed(Dorvilio.AdConfig adConfig)
    { Debug.Log("[NCV4]" + (adConfig.IsRewarded ? "rewarded" : "non-rewarded") + " [DORVILIO] ad is displayed for " + adConfig.ScreenName + "!"); if(!adConfig.IsRewarded && adConfig.ScreenName == "interstitial") { IsDorvilioInterstitialLoaded = false; } else if(!adConfig.IsRewarded && adConfig.ScreenName == "video") { IsDorvilioVideoLoaded = false; } }

    // Called when the ad completes successfully
    public void OnAdCompleted(Dorvilio.AdConfig adConfig)
    { Debug.Log((adConfig.IsRewarded ? "rewarded" : "non-rewarded") + "[DORVILIO] ad is completed for " + adConfig.ScreenName + "!"); }

    // Called when the ad is skipped
    public void OnAdSkipped(Dorvilio.AdConfig adConfig)
    { Debug.Log((adConfig.IsRewarded ? "rewarded" : "non-rewarded") + "[DORVILIO] ad is skipped for " + adConfig.ScreenName + "!"); }

    // Called when the ad is closed
    public void OnAdClosed(Dorvilio.AdConfig adConfig, bool backPress)
    { Debug.Log((adConfig.IsRewarded ? "rewarded" : "non-rewarded") + " [DORVILIO] ad is closed for " + adConfig.ScreenName + "!");
        if (!adConfig.IsRewarded && adConfig.ScreenName == "interstitial") { NeocortexData.Neocortex.mInstance.CacheDorvilioInterstitialAd(); }
        else if (!adConfig.IsRewarded && adConfig.ScreenName == "video") { IsDorvilioVideoLoaded = false; NeocortexData.Neocortex.mInstance.CacheDorvilioVideoAd(); }
    }

    // Called when gratification is received for rewarded ads
    public void OnAdGratified(Dorvilio.AdConfig adConfig, float reward)
    { Debug.Log("[DORVILIO] ad for " + adConfig.ScreenName + " is gratified! reward received: " + reward); }

  #endregion

  


    //Unity Ads


    public void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log(" Video completed. Offer a reward to the player.");

                break;
            case ShowResult.Skipped:
                Debug.LogWarning(" Video was skipped. ");
                break;

            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

}
