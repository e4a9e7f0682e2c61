// Stand-in for the MoPub SDK's MoPub class: a requested ad loads on a later frame; showing it raises the events that the SDK raises as the ad plays and closes.
using System.Collections.Generic;
using UnityEngine;

public static class MoPub
{
    public static void initializeRewardedVideo() { }

    public static void requestInterstitialAd(string adUnitId)
    {
        EngineLoop.Post(() => MoPubManager.onInterstitialLoaded(adUnitId));
    }

    public static void showInterstitialAd(string adUnitId)
    {
        EngineLoop.Post(() =>
        {
            MoPubManager.onInterstitialShown(adUnitId);
            MoPubManager.onInterstitialDismissed(adUnitId);
        });
    }

    public static void requestRewardedVideo(string adUnitId, List<MoPubMediationSetting> mediationSettings)
    {
        EngineLoop.Post(() => MoPubManager.onRewardedVideoLoaded(adUnitId));
    }

    public static void showRewardedVideo(string adUnitId)
    {
        EngineLoop.Post(() =>
        {
            MoPubManager.onRewardedVideoShown(adUnitId);
            MoPubManager.onRewardedVideoReceivedReward(new MoPubManager.RewardedVideoData { adUnitId = adUnitId });
            MoPubManager.onRewardedVideoClosed(adUnitId);
        });
    }
}
