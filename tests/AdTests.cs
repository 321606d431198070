/*
 * Checks the ad layer from game events down to each network. Every test starts with Play.Launch,
 * moves on with StandIn.Step, then counts log lines with Play.Logged and reads the banner and
 * full-screen channel orders kept by the fallback tracker of Neocortex.mInstance. As the fallback
 * assertions show, the names passed to Play.Launch are the channels whose requests fail in that
 * run, so each test sets up its own chain of failures. The tests share static state such as
 * Neocortex.mInstance and requestedAdPosition, which is why each one launches afresh before
 * asserting.
 */
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using Dorvilio;
using NeocortexData;
using UnityEngine;
using Xunit;
using Channel = NeocortexData.NeocortexFallBack.AdChannelEnum;

public class AdTests
{
    static NeocortexFallBack FallBack => Neocortex.mInstance.fallBack;

    [Fact]
    public void EachGameEventAsksForItsPlacementsAdInChannelOrder()
    {
        Play.Launch();
        StandIn.Step();
        Assert.Equal((int)Channel.AdChannelAdMob, FallBack.getLastBannerFallBackOrder());
        Assert.False(FallBack.getIsBannerFallBackFailed());
        Neocortex.onGameoverG(Neocortex.AdPlacement.GAMEOVER_POPUP);
        Assert.Equal(1, Play.Logged("AdMob: show interstitial"));
        Assert.Equal((int)Channel.AdChannelAdMob, FallBack.getLastFullFallBackOrder());
        // The MidRoll placement goes to AppLovin although nothing failed, so the first channel
        // depends on the placement. requestedAdPosition keeps the placement that was asked for
        // last.
        Neocortex.onPauseMenuG(Neocortex.AdPlacement.MidRoll);
        Assert.Equal(1, Play.Logged("AppLovin: show interstitial"));
        Assert.Equal((int)Channel.AdChannelAppLovin, FallBack.getLastFullFallBackOrder());
        Assert.Equal(Neocortex.AdPlacement.MidRoll, Neocortex.requestedAdPosition);
        // A custom event is logged to Flurry and, placed at UPPERMIDDLE, loads a banner again; the
        // count of 2 includes the banner loaded at launch.
        Neocortex.onCustomEventG("OnCustomPlay", Neocortex.AdPlacement.UPPERMIDDLE);
        Assert.Equal(1, Play.Logged("Flurry: event OnCustomPlay"));
        Assert.Equal(2, Play.Logged("AdMob: load banner"));
    }

    [Fact]
    public void AFailingChannelHandsOnUntilTheChainFails()
    {
        Play.Launch("AdMob", "AppLovin", "Fb", "Chartboost", "Vungle", "AdColony", "Dorvilio", "UnityAds");
        // All eight channels fail here. Two steps move the banner from AdMob to AppLovin, but Fb
        // is asked only after a further 900 steps, so that hand-over waits instead of following at
        // once.
        StandIn.Step(2);
        Assert.Equal((int)Channel.AdChannelAppLovin, FallBack.getLastBannerFallBackOrder());
        Assert.Equal(0, Play.Logged("Fb: load banner"));
        StandIn.Step(900);
        Assert.Equal(1, Play.Logged("Fb: load banner"));
        // Fb is the banner chain's last channel: once it fails, the order stays at Fb and the
        // chain is flagged as failed.
        StandIn.Step();
        Assert.Equal((int)Channel.AdChannelFb, FallBack.getLastBannerFallBackOrder());
        Assert.True(FallBack.getIsBannerFallBackFailed());

        // The full-screen chain runs to Unityads, its last channel, within one step, without the
        // banner's wait, and is then flagged as failed.
        Neocortex.onGameoverG(Neocortex.AdPlacement.GAMEOVER_POPUP);
        Assert.Equal((int)Channel.AdChannelFb, FallBack.getLastFullFallBackOrder());
        StandIn.Step();
        Assert.Equal((int)Channel.AdChannelUnityads, FallBack.getLastFullFallBackOrder());
        Assert.True(FallBack.getIsFullFallBackFailed());

        // A fresh launch with only the first two channels failing ends on Chartboost for the
        // game-over interstitial, with the failed flag false again.
        Play.Launch("AdMob", "AppLovin");
        StandIn.Step();
        Neocortex.onGameoverG(Neocortex.AdPlacement.GAMEOVER_POPUP);
        Assert.Equal(1, Play.Logged("Chartboost: show interstitial"));
        Assert.Equal((int)Channel.AdChannelChartboost, FallBack.getLastFullFallBackOrder());
        Assert.False(FallBack.getIsFullFallBackFailed());
    }

    [Fact]
    public void ALateFailureFromAChannelNoLongerAskedChangesNothing()
    {
        Play.Launch("AdMob");
        StandIn.Step(2);
        Assert.Equal(1, Play.Logged("AppLovin Banner Success"));
        // The same 900-step wait that moved the previous test on to Fb asks for nothing here: no
        // Fb load, the order stays at AppLovin and no failure is flagged.
        StandIn.Step(900);
        Assert.Equal(0, Play.Logged("Fb: load banner"));
        Assert.Equal((int)Channel.AdChannelAppLovin, FallBack.getLastBannerFallBackOrder());
        Assert.False(FallBack.getIsBannerFallBackFailed());
    }

    [Fact]
    public void NothingIsAskedForOffline()
    {
        // Launching gives the static state a starting point. The instance is then dropped, the
        // network is reported unreachable and the log is cleared, so only calls made offline are
        // counted.
        Play.Launch();
        Neocortex.mInstance = null;
        Application.internetReachability = NetworkReachability.NotReachable;
        UnityEngine.Debug.logged.Clear();
        Neocortex.onMainMenuG(Neocortex.AdPlacement.UPPERMIDDLE);
        Neocortex.onGameoverG(Neocortex.AdPlacement.GAMEOVER_POPUP);
        Neocortex.onCustomEventG("OnCustomPlay", Neocortex.AdPlacement.MidRoll);
        Neocortex.showMoreAppsG();
        StandIn.Step(2);
        Assert.DoesNotContain(UnityEngine.Debug.logged, l => l.Contains(": load") || l.Contains(": show") || l.Contains("Flurry"));
        Assert.Equal(-1, FallBack.getLastBannerFallBackOrder());
    }

    [Fact]
    public void EachNetworksCallbacksReachTheHandler()
    {
        Play.Launch();
        StandIn.Step(2);
        var handler = NCAdsEventHandler.instance;
        Assert.True(handler.IsVungleAdAvailable && handler.IsAdcolonyAdAvailable && handler.isDorvilioInitialised);
        Assert.True(handler.IsDorvilioInterstitialLoaded && handler.IsDorvilioVideoLoaded);

        // Each ad is shown straight through its network's own API, not through Neocortex, so the
        // assertions below see only what the handler did with the callbacks.
        Chartboost.showInterstitial(CBLocation.Default);
        Vungle.playAd();
        AdColony.Ads.ShowAd(handler.AdcolonyAd);
        Neocortex.mInstance.admobFullView.Show();
        DorvilioManager.ShowAd(new AdConfig { ScreenName = "interstitial" });
        StandIn.Step();
        // One step after showing, AdColony and the Dorvilio interstitial read as unavailable and
        // each network has asked for its next ad. The counts of 2 include the request made at
        // launch.
        Assert.False(handler.IsAdcolonyAdAvailable || handler.IsDorvilioInterstitialLoaded);
        Assert.Equal(3, Play.Logged("Chartboost: cache interstitial"));
        Assert.Equal(2, Play.Logged("AdColony: request interstitial"));
        Assert.Equal(2, Play.Logged("AdMob: load interstitial"));
        Assert.Equal(2, Play.Logged("Dorvilio: cacheAd {\"screenName\":\"interstitial\""));
        StandIn.Step();
        Assert.True(handler.IsVungleAdAvailable && handler.IsAdcolonyAdAvailable && handler.IsDorvilioInterstitialLoaded);

        // Pausing ends the Flurry session and pauses Vungle. Resuming starts a second session, the
        // first being from launch. Quitting ends the Dorvilio session and a second Flurry session.
        StandIn.Broadcast("OnApplicationPause", true);
        Assert.Equal((1, 1), (Play.Logged("Flurry: end session"), Play.Logged("Vungle: pause")));
        StandIn.Broadcast("OnApplicationPause", false);
        Assert.Equal((2, 1), (Play.Logged("Flurry: start session"), Play.Logged("Vungle: resume")));
        StandIn.Broadcast("OnApplicationQuit");
        Assert.Equal((1, 2), (Play.Logged("Dorvilio: endSession"), Play.Logged("Flurry: end session")));

        handler.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO|10|coins");
        Assert.Equal(1, Play.Logged("Reward Approved info"));
        Assert.Equal(0, Play.Logged("Error"));
    }

    [Fact]
    public void DorvilioCallsSendParsersJsonAndTheDispatcherReachesTheHandler()
    {
        Play.Launch();
        StandIn.Step(2);
        var config = new AdConfig
        {
            ScreenName = "video", IsRewarded = true, AdFormat = 2, ShouldAllowSkip = true, DefaultSkipTime = 5,
            SkipConfirmMessage = "Skip?", BackButtonDisabled = true, ShouldAllowMute = true, ShouldConfirmSkip = true,
            SkipConfirmYesLabel = "Yes", SkipConfirmNoLabel = "No", SkipTimerMessage = "Skip in", IncentiveMessage = "Watch"
        };
        // A full rewarded-video config must come back field for field from its JSON with no extra
        // values. JSON holding only screenName parses to null, so the parser needs more than the
        // screen name.
        string json = config.ToAdConfigJsonString();
        Dictionary<string, string> extraValues;
        Assert.Equivalent(config, json.FromAdConfigJsonString(out extraValues), strict: true);
        Assert.Null(extraValues);
        Assert.Null("{\"screenName\":\"video\"}".FromAdConfigJsonString(out extraValues));

        DorvilioManager.ShowAd(config);
        DorvilioManager.TrackIAP(new InAppPurchaseDetails { ProductId = "pack", Price = "0.99" });
        DorvilioManager.LoadBanner("menu", 1);
        DorvilioManager.SetDebug(true);
        Assert.Equal(1, Play.Logged("Dorvilio: showAd " + json));
        Assert.Equal(1, Play.Logged("Dorvilio: trackIAP {\"productId\":\"pack\",\"price\":\"0.99\""));
        Assert.Equal(1, Play.Logged("Dorvilio: loadBanner {\"screenName\":\"menu\",\"bannerPosition\":1}"));
        Assert.Equal(1, Play.Logged("Dorvilio: setDebug true"));
        // One step later the rewarded video reports display, completion, a reward of 1 and close,
        // each exactly once.
        StandIn.Step();
        foreach (var answer in new[] { "ad is displayed for video", "ad is completed for video", "is gratified! reward received: 1", "ad is closed for video" })
            Assert.Equal(1, Play.Logged(answer));
    }
}
