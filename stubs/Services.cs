// Stand-ins for the services the game calls that cannot run here: Dorvilio's native side,
// GoogleIAB billing (always unpaid) and UniRate's rating prompt. Each logs what it is asked.
using System.Text.Json.Nodes;
using UnityEngine;

namespace Dorvilio
{
    /// <summary>
    /// Dorvilio's native side: logs each command with its JSON and answers initDorvilio, cacheAd
    /// and showAd next frame through SendMessage to "dorvilioDispatcher", each answer an ad
    /// config's JSON with its extra values in "extraValues".
    /// </summary>
    public static class DorvilioNativeExtension
    {
        static void Answer(string method, string json, JsonObject extraValues)
        {
            var message = JsonNode.Parse(json).AsObject();
            message["extraValues"] = extraValues;
            var text = message.ToJsonString();
            StandIn.NextFrame(() => GameObject.Find("dorvilioDispatcher")?.SendMessage(method, text));
        }

        public static void NotifyNative(string command, string json)
        {
            Debug.Log("Dorvilio: " + command + " " + json);
            if (command == "initDorvilio")
                Answer("OnDorvilioInitialised", "{}", new JsonObject { ["done"] = "true", ["message"] = "initialised" });
            else if (command == "cacheAd" && AdStandIn.NoFill("Dorvilio"))
                Answer("OnAdCachingFailed", json, new JsonObject { ["message"] = "No fill" });
            else if (command == "cacheAd")
                Answer("OnAdCached", json, new JsonObject { ["vc"] = "0" });
            else if (command == "showAd")
            {
                Answer("OnAdDisplayed", json, new JsonObject());
                Answer("OnAdCompleted", json, new JsonObject());
                if ((bool?)JsonNode.Parse(json)["isRewarded"] == true) Answer("OnAdGratified", json, new JsonObject { ["reward"] = "1" });
                Answer("OnAdClosed", json, new JsonObject { ["backPress"] = "false" });
            }
        }

        public static string GetSdkVersion() => "stand-in";
        public static float GetRewardedAdVc(string json) => 0;
    }
}

/// <summary>Google Play billing: nothing is ever paid for here, so every purchase is refused.</summary>
public static class GoogleIAB
{
    public static void init(string publicKey) => Debug.Log("GoogleIAB: init");
    public static void queryInventory(string[] skus) => Debug.Log("GoogleIAB: query inventory " + string.Join(", ", skus));
    public static void purchaseProduct(string sku) => Debug.Log("GoogleIAB: purchase " + sku + " failed: not paid");
    public static void consumeProduct(string sku) => Debug.Log("GoogleIAB: consume " + sku + " failed: not owned");
}

public class UniRate
{
    public static UniRate Instance { get; } = new UniRate();

    public void PromptIfNetworkAvailable(string eventName, int significantEvents)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
            Debug.Log("UniRate: rating prompt (" + eventName + ")");
    }
}
