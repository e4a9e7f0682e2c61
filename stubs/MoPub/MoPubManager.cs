// Stand-in for the MoPub SDK's MoPubManager: the ad events, raised by the MoPub stand-in, and RewardedVideoData.
using System;

public class MoPubManager
{
    public class RewardedVideoData
    {
        public string adUnitId;

        public override string ToString()
        {
            return "adUnitId: " + adUnitId;
        }
    }

    public static event Action<string> onInterstitialLoadedEvent;
    /// <summary>
    /// Nothing here raises the failed, clicked, expired or leaving-application events, while the
    /// MoPub SDK raises them as an ad fails, is clicked, expires or leaves the app.
    /// </summary>
    public static event Action<string> onInterstitialFailedEvent;
    public static event Action<string> onInterstitialShownEvent;
    public static event Action<string> onInterstitialClickedEvent;
    public static event Action<string> onInterstitialDismissedEvent;
    public static event Action<string> onInterstitialExpiredEvent;

    public static event Action<string> onRewardedVideoLoadedEvent;
    public static event Action<string> onRewardedVideoFailedEvent;
    public static event Action<string> onRewardedVideoExpiredEvent;
    public static event Action<string> onRewardedVideoShownEvent;
    public static event Action<string> onRewardedVideoFailedToPlayEvent;
    public static event Action<RewardedVideoData> onRewardedVideoReceivedRewardEvent;
    public static event Action<string> onRewardedVideoClosedEvent;
    public static event Action<string> onRewardedVideoLeavingApplicationEvent;

    internal static void onInterstitialLoaded(string adUnitId) { onInterstitialLoadedEvent?.Invoke(adUnitId); }

    internal static void onInterstitialShown(string adUnitId) { onInterstitialShownEvent?.Invoke(adUnitId); }

    internal static void onInterstitialDismissed(string adUnitId) { onInterstitialDismissedEvent?.Invoke(adUnitId); }

    internal static void onRewardedVideoLoaded(string adUnitId) { onRewardedVideoLoadedEvent?.Invoke(adUnitId); }

    internal static void onRewardedVideoShown(string adUnitId) { onRewardedVideoShownEvent?.Invoke(adUnitId); }

    internal static void onRewardedVideoReceivedReward(RewardedVideoData data) { onRewardedVideoReceivedRewardEvent?.Invoke(data); }

    internal static void onRewardedVideoClosed(string adUnitId) { onRewardedVideoClosedEvent?.Invoke(adUnitId); }
}
