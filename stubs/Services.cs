// Plain stand-ins for services that are not rebuilt: ConsoliAds (ads: a rewarded video counts as
// watched), GameAnalyticsSDK.GameAnalytics (events written to the log), IAPPlugin (billing: it
// always answers unpaid, nothing is bought or restored), UI Extensions' TextPic (a Text whose
// links report their name when clicked) and the empty UnityEngine.Advertisements namespace.
using System;
using UnityEngine;
using UnityEngine.Events;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();
    public static event Action onRewardedVideoAdCompletedEvent;

    public void LoadRewarded(int sceneIndex) => Debug.Log("ConsoliAds: rewarded video loaded for " + sceneIndex);
    public void ShowInterstitial(int sceneIndex) => Debug.Log("ConsoliAds: interstitial shown for " + sceneIndex);

    public void ShowRewardedVideo(int sceneIndex)
    {
        Debug.Log("ConsoliAds: rewarded video watched for " + sceneIndex);
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}

public static class IAPPlugin
{
    public static void BuyProduct(string productId) => Debug.Log("IAPPlugin: " + productId + " not paid");
    public static void RestorePurchases() => Debug.Log("IAPPlugin: nothing to restore");
}

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics: " + eventName);
        public static void NewDesignEvent(string eventName, float eventValue) => Debug.Log("GameAnalytics: " + eventName + " " + eventValue);
    }
}

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
    {
        public UnityEvent<string> onHrefClick = new UnityEvent<string>();
    }
}

namespace UnityEngine.Advertisements
{
    static class NamespaceMarker { }
}
