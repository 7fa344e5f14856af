// Stands in for the maker's ad service (EzAds): one interstitial and one rewarded video, loaded on request, no network.
using System;
using UnityEngine;

public static class EzAds
{
    public static int rewardAmount;
    static bool interstitialLoaded;
    static bool rewardedVideoLoaded;

    static EzAds()
    {
        Clear();
        Engine.onReset += Clear;
    }

    static void Clear()
    {
        rewardAmount = 10;
        interstitialLoaded = false;
        rewardedVideoLoaded = false;
    }

    public static void RequestInterstitial()
    {
        if (!interstitialLoaded) Console.WriteLine("[EzAds] interstitial loaded");
        interstitialLoaded = true;
    }

    public static void RequestRewardedVideo()
    {
        if (!rewardedVideoLoaded) Console.WriteLine("[EzAds] rewarded video loaded");
        rewardedVideoLoaded = true;
    }

    public static bool IsInterstitialLoaded() => interstitialLoaded;

    public static bool IsRewardedVideoLoaded() => rewardedVideoLoaded;

    // Shows the loaded interstitial (if any); when it is closed the kit loads the next one, then goes on with next.
    public static void ShowInterstitial(Action next = null)
    {
        if (interstitialLoaded)
        {
            interstitialLoaded = false;
            Console.WriteLine("[EzAds] showing interstitial");
            RequestInterstitial();
        }
        else
        {
            Console.WriteLine("[EzAds] no interstitial loaded");
        }
        next?.Invoke();
    }

    // False when no video is loaded; else shows it and rewards the viewer with rewardAmount.
    public static bool ShowRewardedVideo(Action<int> onRewarded, Action onFailed = null)
    {
        if (!rewardedVideoLoaded)
        {
            Console.WriteLine("[EzAds] no rewarded video loaded");
            return false;
        }
        rewardedVideoLoaded = false;
        Console.WriteLine("[EzAds] showing rewarded video, reward " + rewardAmount);
        onRewarded?.Invoke(rewardAmount);
        return true;
    }
}
