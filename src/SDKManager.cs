/*
 * Connects the game to Facebook, Google Play Games, MoPub ads, OneSignal push and Google Play
 * in-app billing through one persistent component and four static nested helpers. Start
 * initializes billing and queries inventory, runs each helper's Init, then starts two coroutines
 * that keep an interstitial and a rewarded video requested. Ad progress lives in static state
 * fields of MOPUB: the request and show methods write them, MoPub event handlers update them, and
 * the coroutines poll them. Billing events match each Google Play purchase to rows of the
 * cash-shop table, grant them through GameManager.Payment, report them to analytics and consume
 * the product. Opened push notifications that carry extra data become PushGift entries appended to
 * the static giftList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Prime31;
using TorroMex.Data;
using OneSignalPush;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.Analytics;

using Facebook.Unity;
using UnityEngine.SocialPlatforms;
using GameAnalyticsSDK;

/// <summary>
/// Only the first instance survives, because Awake destroys later copies. Billing handlers are
/// instance methods, added in OnEnable and removed in OnDisable, so billing events raised while the
/// component is disabled are not handled.
/// </summary>
public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Init activates the app in one of two ways: at once when the SDK is already initialized, or
    /// from InitCallback after FB.Init completes.
    /// </summary>
    public class FACEBOOK
    {
        public static void Init()
        {
            if (!FB.IsInitialized)
            {
                // The second delegate is the hide-Unity callback and ignores its argument.
                FB.Init(InitCallback, delegate (bool tf) { return; });
            }
            else
            {
                FB.ActivateApp();
            }
        }

        /// <summary>
        /// FB.Init may complete without success, so IsInitialized is checked again here; a failure
        /// is only logged.
        /// </summary>
        private static void InitCallback()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
                FB.LogAppEvent("initialize");
            }
            else
            {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }

        /// <summary>
        /// The callers in this document pass only an amount converted from cents (499 becomes
        /// 4.99), so currency stays null.
        /// </summary>
        public static void LogPurchase(float logPurchase, string currency = null)
        {
            FB.LogPurchase(logPurchase, currency);
        }
    }

    public class GPGS
    {
        protected static string LEADERBOARD_SCORE = "YOUR_LEADERBOARD_ID"; // 랭킹용

        /// <summary>
        /// Stored in PlayerPrefs as 1 or 0; it reads true while the key has never been written.
        /// </summary>
        public static bool NEW_LOGIN { get { return PlayerPrefs.GetInt("NEW_LOGIN", 1) == 1; } set { PlayerPrefs.SetInt("NEW_LOGIN", value ? 1 : 0); } }
        /// <summary>
        /// Reads false until a successful Login writes 1; a failed Login and LogOut write 0.
        /// </summary>
        public static bool AUTO_LOGIN { get { return PlayerPrefs.GetInt("AUTO_LOGIN", 0) == 1; } set { PlayerPrefs.SetInt("AUTO_LOGIN", value ? 1 : 0); } }

        /// <summary>
        /// Must run before any other GPGS member, because Activate makes Play Games the
        /// Social.Active implementation that the Social calls below and the cast in LogOut rely on.
        /// The invitation and match delegates ignore what they receive.
        /// </summary>
        public static void Init()
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
               .EnableSavedGames()
               .WithInvitationDelegate(delegate (Invitation invitation, bool shouldAutoAccept) { return; })
               .WithMatchDelegate(delegate (TurnBasedMatch match, bool shouldAutoLaunch) { return; })
               .RequireGooglePlus()
               .Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;

            PlayGamesPlatform.Activate();
        }

        /// <summary>
        /// Re-read on every access, so it reflects the current authentication state, not a cached
        /// value.
        /// </summary>
        public static bool isLogin
        {
            get
            {
                return Social.localUser.authenticated;
            }
        }

        /// <summary>
        /// Authentication completes asynchronously. On success it stores AUTO_LOGIN and sends the
        /// account tag to OneSignal; on failure it clears AUTO_LOGIN and shows a popup.
        /// </summary>
        public static void Login()
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    AUTO_LOGIN = true;

                    // SetNotification reads localUser.userName, so it is called only after
                    // authentication has succeeded.
                    ONESIGNAL.SetNotification();
                }
                else
                {
                    AUTO_LOGIN = false;
                    PopupMessageBox.Show(STR.POPUP_LOGIN_FAIL_GPGS);
                }
            });
        }

        /// <summary>
        /// If Social.Active is not a PlayGamesPlatform, for example when GPGS.Init has not run, the
        /// cast throws before AUTO_LOGIN is cleared.
        /// </summary>
        public static void LogOut()
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
            AUTO_LOGIN = false;
        }

        protected static void EventLoginGpgs(bool result)
        {
            Debug.Log("EventLoginGpgs : " + result);
        }

        /// <summary>
        /// When not signed in, this starts a login and does not open the UI after it succeeds, so
        /// the caller must ask again.
        /// </summary>
        public static void ShowAchievementsUI()
        {
            if (isLogin)
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                Login();
            }
        }

        public static void ShowLeaderboardUI()
        {
            if (isLogin)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                Login();
            }
        }

        /// <summary>
        /// Returns null when not signed in; Social.localUser.image can also be null until the
        /// avatar has loaded.
        /// </summary>
        public static Texture2D GetImageGPGS()
        {
            if (Social.localUser.authenticated)
            {
                return Social.localUser.image;
            }
            return null;
        }

        /// <summary>
        /// Returns null rather than an empty string when not signed in.
        /// </summary>
        public static string GetNameGPGS()
        {
            if (Social.localUser.authenticated)
            {
                return Social.localUser.userName;
            }
            return null;
        }

        /// <summary>
        /// A score reported while signed out is dropped, and the result of the report is ignored.
        /// </summary>
        public static void ReportScore(long score)
        {
            if (!isLogin)
            {
                return;
            }

            Social.ReportScore(score, LEADERBOARD_SCORE, success =>
            {
            });
        }

        /// <summary>
        /// PlayerCentered with a row count of 1 asks for the player's own entry. eve runs only when
        /// the response is valid and holds at least one score, so it is not called when signed out,
        /// on failure, or when the player has no score.
        /// </summary>
        public static void LoadScores(Action<IScore> eve)
        {
            if (!isLogin)
            {
                return;
            }

            PlayGamesPlatform.Instance.LoadScores(
                LEADERBOARD_SCORE,
                LeaderboardStart.PlayerCentered,
                1,
                LeaderboardCollection.Public,
                LeaderboardTimeSpan.AllTime,
                (LeaderboardScoreData data) =>
                {
                    if (data.Valid && data.Scores.Length > 0)
                    {
                        if (eve != null)
                        {
                            eve(data.Scores[0]);
                        }
                    }
                });
        }
    }

    /// <summary>
    /// Tracks one state per ad type. Request methods set REQUEST, load and fail events set LOADED
    /// or FAILED, Show methods set SHOW, and dismiss, expire, close and reward events return the
    /// state to UNKNOWN.
    /// </summary>
    public class MOPUB
    {

        //---------------------------------------------------------
        #region -Const

        public enum eSTATE
        {
            /// <summary>
            /// Also the starting value, because the static state fields default to 0.
            /// </summary>
            UNKNOWN = 0,
            REQUEST,
            LOADED,
            FAILED,
            SHOW,
        }

        #endregion

        //---------------------------------------------------------
        #region -Member

        static eSTATE mInterstitialState;
        static eSTATE mRewardedVideoState;

        /// <summary>
        /// Each Show call replaces the stored callback, and it is never cleared, so later events
        /// for that ad type still reach the last callback passed in.
        /// </summary>
        static Action<eADS_RESULT> mEventInterstitial;
        static Action<eADS_RESULT> mEventRewardedVideo;

        #endregion

        //---------------------------------------------------------
        #region -Get/Set

        public static string _rewardedVideoAdUnit
        {
            get
            {
                return "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
            }
        }

        public static string _interstitialAdUnit
        {
            get
            {
                return "YOUR_INTERSTITIAL_AD_UNIT_ID";
            }
        }

        #endregion

        /// <summary>
        /// Only rewarded video is initialized here; interstitials are requested directly through
        /// requestInterstitialAd.
        /// </summary>
        public static void Init()
        {
            MoPub.initializeRewardedVideo();
        }

        //---------------------------------------------------------
        #region -Event

        public static void EnableEvents()
        {
            // Listen to all impression-related events
            MoPubManager.onInterstitialLoadedEvent += onInterstitialLoadedEvent;
            MoPubManager.onInterstitialFailedEvent += onInterstitialFailedEvent;
            MoPubManager.onInterstitialShownEvent += onInterstitialShownEvent;
            MoPubManager.onInterstitialClickedEvent += onInterstitialClickedEvent;
            MoPubManager.onInterstitialDismissedEvent += onInterstitialDismissedEvent;
            MoPubManager.onInterstitialExpiredEvent += onInterstitialExpiredEvent;

            // Listen to all RV-related events
            MoPubManager.onRewardedVideoLoadedEvent += onRewardedVideoLoadedEvent;
            MoPubManager.onRewardedVideoFailedEvent += onRewardedVideoFailedEvent;
            MoPubManager.onRewardedVideoExpiredEvent += onRewardedVideoExpiredEvent;
            MoPubManager.onRewardedVideoShownEvent += onRewardedVideoShownEvent;
            MoPubManager.onRewardedVideoFailedToPlayEvent += onRewardedVideoFailedToPlayEvent;
            MoPubManager.onRewardedVideoReceivedRewardEvent += onRewardedVideoReceivedRewardEvent;
            MoPubManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;
            MoPubManager.onRewardedVideoLeavingApplicationEvent += onRewardedVideoLeavingApplicationEvent;
        }

        /// <summary>
        /// Removes exactly the handlers EnableEvents adds. The pairing with OnEnable and OnDisable
        /// keeps handlers from being attached twice when the component is re-enabled.
        /// </summary>
        public static void DisableEvents()
        {
            // Stop listening to all impression-related events
            MoPubManager.onInterstitialLoadedEvent -= onInterstitialLoadedEvent;
            MoPubManager.onInterstitialFailedEvent -= onInterstitialFailedEvent;
            MoPubManager.onInterstitialShownEvent -= onInterstitialShownEvent;
            MoPubManager.onInterstitialClickedEvent -= onInterstitialClickedEvent;
            MoPubManager.onInterstitialDismissedEvent -= onInterstitialDismissedEvent;
            MoPubManager.onInterstitialExpiredEvent -= onInterstitialExpiredEvent;

            // Stop listening to all RV-related events
            MoPubManager.onRewardedVideoLoadedEvent -= onRewardedVideoLoadedEvent;
            MoPubManager.onRewardedVideoFailedEvent -= onRewardedVideoFailedEvent;
            MoPubManager.onRewardedVideoExpiredEvent -= onRewardedVideoExpiredEvent;
            MoPubManager.onRewardedVideoShownEvent -= onRewardedVideoShownEvent;
            MoPubManager.onRewardedVideoFailedToPlayEvent -= onRewardedVideoFailedToPlayEvent;
            MoPubManager.onRewardedVideoReceivedRewardEvent -= onRewardedVideoReceivedRewardEvent;
            MoPubManager.onRewardedVideoClosedEvent -= onRewardedVideoClosedEvent;
            MoPubManager.onRewardedVideoLeavingApplicationEvent -= onRewardedVideoLeavingApplicationEvent;
        }

        #endregion

        public static void RequestAds()
        {
        }

        /// <summary>
        /// The state is set to REQUEST before the SDK call, so the coroutine waits until a load or
        /// fail event moves it on.
        /// </summary>
        public static void requestInterstitialAd()
        {
            mInterstitialState = eSTATE.REQUEST;

            MoPub.requestInterstitialAd(_interstitialAdUnit);
        }

        public static void requestRewardedVideo()
        {
            mRewardedVideoState = eSTATE.REQUEST;

            MoPub.requestRewardedVideo(
                _rewardedVideoAdUnit,
                getMediationSettings());
        }

        /// <summary>
        /// The public setter lets outside code override the state the coroutine polls.
        /// </summary>
        public static eSTATE interstitialState
        {
            get
            {
                return mInterstitialState;
            }

            set
            {
                mInterstitialState = value;
            }
        }

        /// <summary>
        /// If no ad is loaded, the callback gets FAILED at once and a new request starts. If an ad
        /// is loaded, FINISHED arrives from onInterstitialShownEvent when the ad appears, not when
        /// it is dismissed.
        /// </summary>
        public static void ShowInterstitial(Action<eADS_RESULT> eve)
        {
            mEventInterstitial = eve;

            if (interstitialState == eSTATE.LOADED)
            {
                mInterstitialState = eSTATE.SHOW;
                MoPub.showInterstitialAd(_interstitialAdUnit);
            }
            else
            {
                if (mEventInterstitial != null)
                {
                    mEventInterstitial(eADS_RESULT.FAILED);
                }

                requestInterstitialAd();
            }
        }

        public static eSTATE rewardedVideoState
        {
            get
            {
                return mRewardedVideoState;
            }

            set
            {
                mRewardedVideoState = value;
            }
        }

        /// <summary>
        /// Only the reward event reports FINISHED. FAILED comes either here, when nothing is
        /// loaded, or from onRewardedVideoFailedToPlayEvent.
        /// </summary>
        public static void ShowRewardedVideo(Action<eADS_RESULT> eve)
        {
            mEventRewardedVideo = eve;

            if (rewardedVideoState == eSTATE.LOADED)
            {
                mRewardedVideoState = eSTATE.SHOW;
                MoPub.showRewardedVideo(_rewardedVideoAdUnit);
            }
            else
            {
                if (mEventRewardedVideo != null)
                {
                    mEventRewardedVideo(eADS_RESULT.FAILED);
                }

                requestRewardedVideo();
            }
        }

        //---------------------------------------------------------
        #region -Event

        //----------------------------------
        #region Interstitial
        protected static void onInterstitialLoadedEvent(string adUnitId)
        {
            mInterstitialState = eSTATE.LOADED;
            Debug.Log("onInterstitialLoadedEvent: " + adUnitId);
        }

        protected static void onInterstitialFailedEvent(string errorMsg)
        {
            // FAILED ends the coroutine's wait for the request, so it tries again after its
            // 10-second pause.
            mInterstitialState = eSTATE.FAILED;
            Debug.Log("onInterstitialFailedEvent: " + errorMsg);
        }

        /// <summary>
        /// Reports success as soon as the interstitial is displayed.
        /// </summary>
        protected static void onInterstitialShownEvent(string adUnitId)
        {
            Debug.Log("onInterstitialShownEvent: " + adUnitId);
            if(mEventInterstitial != null)
            {
                mEventInterstitial(eADS_RESULT.FINISHED);
            }
        }

        protected static void onInterstitialClickedEvent(string adUnitId)
        {
            Debug.Log("onInterstitialClickedEvent: " + adUnitId);
        }

        /// <summary>
        /// Returning to UNKNOWN releases the coroutine's first wait, so the next interstitial is
        /// requested at once.
        /// </summary>
        protected static void onInterstitialDismissedEvent(string adUnitId)
        {
            mInterstitialState = eSTATE.UNKNOWN;
            Debug.Log("onInterstitialDismissedEvent: " + adUnitId);
        }

        protected static void onInterstitialExpiredEvent(string adUnitId)
        {
            mInterstitialState = eSTATE.UNKNOWN;
            Debug.Log("onInterstitialExpiredEvent: " + adUnitId);
        }
        #endregion

        //----------------------------------
        #region RewardedVideo
        protected static void onRewardedVideoLoadedEvent(string adUnitId)
        {
            mRewardedVideoState = eSTATE.LOADED;
            Debug.Log("onRewardedVideoLoadedEvent: " + adUnitId);
        }

        protected static void onRewardedVideoFailedEvent(string adUnitId)
        {
            mRewardedVideoState = eSTATE.FAILED;
            Debug.Log("onRewardedVideoFailedEvent: " + adUnitId);
        }

        protected static void onRewardedVideoExpiredEvent(string adUnitId)
        {
            mRewardedVideoState = eSTATE.UNKNOWN;
            Debug.Log("onRewardedVideoExpiredEvent: " + adUnitId);
        }

        protected static void onRewardedVideoShownEvent(string adUnitId)
        {
            Debug.Log("onRewardedVideoShownEvent: " + adUnitId);
        }

        /// <summary>
        /// The callback runs before the state changes to FAILED, so a callback that calls
        /// ShowRewardedVideo again still sees SHOW and gets FAILED.
        /// </summary>
        protected static void onRewardedVideoFailedToPlayEvent(string adUnitId)
        {
            Debug.Log("onRewardedVideoFailedToPlayEvent: " + adUnitId);

            if(mEventRewardedVideo != null)
            {
                mEventRewardedVideo(eADS_RESULT.FAILED);
            }

            mRewardedVideoState = eSTATE.FAILED;
        }

        /// <summary>
        /// The reward event is the only success signal for rewarded video; the state is then reset
        /// so the coroutine requests the next ad.
        /// </summary>
        protected static void onRewardedVideoReceivedRewardEvent(MoPubManager.RewardedVideoData rewardedVideoData)
        {
            Debug.Log("onRewardedVideoReceivedRewardEvent: " + rewardedVideoData);

            if (mEventRewardedVideo != null)
            {
                mEventRewardedVideo(eADS_RESULT.FINISHED);
            }

            mRewardedVideoState = eSTATE.UNKNOWN;
        }

        /// <summary>
        /// Closing without a reward event resets the state but never calls the callback, so the
        /// caller receives no result.
        /// </summary>
        protected static void onRewardedVideoClosedEvent(string adUnitId)
        {
            Debug.Log("onRewardedVideoClosedEvent: " + adUnitId);

            mRewardedVideoState = eSTATE.UNKNOWN;
        }

        protected static void onRewardedVideoLeavingApplicationEvent(string adUnitId)
        {
            Debug.Log("onRewardedVideoLeavingApplicationEvent: " + adUnitId);
        }
        #endregion

        #endregion

        /// <summary>
        /// Builds a new settings list for every rewarded-video request.
        /// </summary>
        static List<MoPubMediationSetting> getMediationSettings()
        {
            var settingsAdcolony = new MoPubMediationSetting("AdColony");
            settingsAdcolony.Add("withConfirmationDialog", true);
            settingsAdcolony.Add("withResultsDialog", true);

            var settingsChartboost = new MoPubMediationSetting("Chartboost");
            settingsChartboost.Add("customId", "YOUR_CHARTBOOST_CUSTOM_ID");

            return new List<MoPubMediationSetting>()
            {
                settingsAdcolony,
                settingsChartboost,
            };
        }
    }

    public class ONESIGNAL
    {
        /// <summary>
        /// Registers the open handler. Notifications that arrive while the app is in focus are
        /// shown as notifications.
        /// </summary>
        public static void Init()
        {
            OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER")
                .HandleNotificationOpened(HandleNotificationOpened)
                .InFocusDisplaying (OneSignal.OSInFocusDisplayOption.Notification)
                .EndInit();
        }

        /// <summary>
        /// Tags the device with the Play Games user name, or with an empty string when not signed
        /// in. The IdsAvailable callback ignores the ids it receives.
        /// </summary>
        public static void SetNotification()
        {
            string accountName = Social.localUser.authenticated ? Social.localUser.userName : string.Empty;
            OneSignal.SendTag("currentAccount", accountName);


            OneSignal.IdsAvailable((userId, pushToken) => {
                
            });
        }

        /// <summary>
        /// Each additionalData entry other than "ver" becomes one gift, with the key as the item
        /// index and the value as the count. If "ver" equals the running game version, the whole
        /// payload is skipped. For example, {"12":"3","7":"1"} with no "ver" adds two gifts: index
        /// 12 with count 3, and index 7 with count 1.
        /// </summary>
        private static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            Dictionary<string, object> sendData = result.notification.payload.additionalData;

            if (sendData != null)
            {
                if (sendData.ContainsKey("ver") && Convert.ToString(sendData["ver"]) == BuildManager.instance.GAME_VERSION)
                    return;

                foreach (KeyValuePair<string, object> sendItem in sendData)
                {
                    if (sendItem.Key == "ver")
                        continue;

                    PushGift pushGift = new PushGift();
                    // The counter lives only in memory, so unique values restart from 0 on each
                    // launch.
                    pushGift.unique = giftUniqueIndex++;
                    // When a key or value does not parse as an integer, TryParse sets the field to
                    // 0 and the gift is still added.
                    int.TryParse(sendItem.Key, out pushGift.index);
                    int.TryParse(Convert.ToString(sendItem.Value), out pushGift.count);

                    SDKManager.giftList.Add(pushGift);
                }
            }
        }

        public static void LocalPush(double sec, string contentLocal, string contentText)
        {
        }
    }


    public class PushGift
    {
        public int unique = 0;
        public int index = 0;
        public int count = 0;
    }
    /// <summary>
    /// Entries are only added in this document: the notification handler appends them and nothing
    /// here removes them.
    /// </summary>
    public static List<PushGift> giftList = new List<PushGift>();
    static int giftUniqueIndex = 0;

//-------------------------------------------------------------------
    static SDKManager s_this;

    /// <summary>
    /// Empty until an inventory query succeeds, so before that GetPrice and GetCurrency return
    /// empty strings and hasProduct is false.
    /// </summary>
    public static List<GoogleSkuInfo> mSkus = new List<GoogleSkuInfo>();

    /// <summary>
    /// Success passes the product id; failure passes an empty string.
    /// </summary>
    public static Action<string> _EventPurchaseSuccess;
    public static Action<string> _EventPurchaseFail;

    /// <summary>
    /// The bool cast uses Unity's object test, which is false for a destroyed instance, so a new
    /// copy can take over after the old one is destroyed.
    /// </summary>
    private void Awake()
    {
        if ((bool)s_this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }

        s_this = this;

        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// RequestPurchase can run here because Awake has already set s_this. The inventory result
    /// arrives later through queryInventorySucceededEvent.
    /// </summary>
    void Start()
    {
        GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        RequestPurchase();

        FACEBOOK.Init();
        GPGS.Init();
        MOPUB.Init();
        ONESIGNAL.Init();
        StartCoroutine(coUpdateInterstitial());
        StartCoroutine(coUpdateRewardedVideo());
    }

    /// <summary>
    /// The first loop continues once the state is UNKNOWN or FAILED. The coroutine then requests an
    /// ad, waits for the outcome, pauses 10 seconds and starts a fresh copy of itself. For example,
    /// a failed load leads to a retry roughly every 10 seconds. A loaded ad holds the loop until it
    /// is dismissed or expires, and then the next ad is requested at once.
    /// </summary>
    IEnumerator coUpdateInterstitial()
    {
        while (MOPUB.interstitialState == MOPUB.eSTATE.LOADED
            || MOPUB.interstitialState == MOPUB.eSTATE.SHOW
            || MOPUB.interstitialState == MOPUB.eSTATE.REQUEST)
        {
            yield return null;
        }

        MOPUB.requestInterstitialAd();

        while (MOPUB.interstitialState == MOPUB.eSTATE.REQUEST)
        {
            yield return null;
        }

        yield return new WaitForSeconds(10);
        // Each pass ends this coroutine and starts a new one, rather than looping inside it.
        StartCoroutine(coUpdateInterstitial());
    }
    /// <summary>
    /// Same cycle as coUpdateInterstitial. Here SHOW lasts until a reward, close or failed-to-play
    /// event changes the state.
    /// </summary>
    IEnumerator coUpdateRewardedVideo()
    {
        while (MOPUB.rewardedVideoState == MOPUB.eSTATE.LOADED
            || MOPUB.rewardedVideoState == MOPUB.eSTATE.SHOW
            || MOPUB.rewardedVideoState == MOPUB.eSTATE.REQUEST)
        {
            yield return null;
        }

        MOPUB.requestRewardedVideo();

        while (MOPUB.rewardedVideoState == MOPUB.eSTATE.REQUEST)
        {
            yield return null;
        }

        yield return new WaitForSeconds(10);
        StartCoroutine(coUpdateRewardedVideo());

    }

    void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

        MOPUB.EnableEvents();
    }

    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

        MOPUB.DisableEvents();
    }

    /// <summary>
    /// The outcome arrives later through purchaseSucceededEvent or purchaseFailedEvent.
    /// </summary>
    public static void Purchase(string product)
    {
        GoogleIAB.purchaseProduct(product);
    }

    /// <summary>
    /// Write-only: it passes the value straight to OneSignal's subscription setting.
    /// </summary>
    public static bool EnablePush { set { OneSignal.SetSubscription(value); } }

    public static bool hasProduct { get { return mSkus.Count > 0; } }

    /// <summary>
    /// Matches the product id exactly and returns an empty string when no SKU from the last
    /// inventory query matches.
    /// </summary>
    public static string GetCurrency(string productId)
    {
        GoogleSkuInfo info = mSkus.Find(a => a.productId == productId);
        if (info == null) return string.Empty;

        return info.priceCurrencyCode;
    }

    public static string GetPrice(string productId)
    {
        GoogleSkuInfo info = mSkus.Find(a => a.productId == productId);
        if (info == null) return string.Empty;

        return info.price;
    }

    /// <summary>
    /// Does nothing when no instance exists, for example before Awake or after the instance is
    /// destroyed.
    /// </summary>
    public static void RequestPurchase()
    {
        if (s_this == null)
        {
            return;
        }

        s_this.QueryInventory();
    }

    /// <summary>
    /// Only rows whose Google Play ID is neither empty nor "0" are queried, so shop rows without
    /// such an ID never reach billing.
    /// </summary>
    void QueryInventory()
    {
        List<string> products = new List<string>();

        foreach (Data_Shop_CashRow data in TableManager._DATA_SHOP_CASH.m_Data.Values)
        {
            if (string.IsNullOrEmpty(data.m_ID_GooglePlay) || data.m_ID_GooglePlay == "0") continue;

            products.Add(data.m_ID_GooglePlay);
        }

        Debug.Log("queryInventory : " + products.Count);
        GoogleIAB.queryInventory(products.ToArray());
    }

    void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
    }
    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }
    /// <summary>
    /// Replaces mSkus, then grants every purchase still owned and consumes it, so a purchase left
    /// unconsumed earlier is delivered on the next query.
    /// </summary>
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Utils.logObject(purchases);
        Utils.logObject(skus);

        mSkus = skus;

        // consume all purchaes so they are available for purchase again
        if (purchases != null && purchases.Count > 0)
        {
            List<string> productIds = new List<string>();

            for (int i = 0; i < purchases.Count; i++)
            {
                foreach (Data_Shop_CashRow data in TableManager._DATA_SHOP_CASH.m_Data.Values)
                {
                    // Each purchase is compared with every table row, so every row sharing a
                    // product id is granted.
                    GooglePurchase purchase = purchases[i];

                    if (data.m_ID_GooglePlay != purchase.productId) continue;

                    GameManager.Payment(data);
                    // GameAnalytics receives the amount in cents with the SKU's currency code,
                    // while Facebook and Unity Analytics below receive it divided by 100; for
                    // example, 499 becomes 4.99, which Unity Analytics labels USD.
                    GameAnalytics.NewBusinessEventGooglePlay(GetCurrency(purchase.productId), data.m_InCent, purchase.type, purchase.productId, "CashShop", purchase.originalJson, purchase.signature);

                    FACEBOOK.LogPurchase(data.m_InCent * 0.01f);
                    Analytics.Transaction(purchase.productId, data.m_InCent * 0.01m, "USD", purchase.originalJson, purchase.signature);
                }

                // Every owned purchase is consumed, including one whose id matches no table row.
                productIds.Add(purchases[i].productId);
            }

            GoogleIAB.consumeProducts(productIds.ToArray());
        }
    }
    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }
    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
    }
    /// <summary>
    /// Grants every table row matching the product, turns off free-mode ads, consumes the product
    /// so it can be bought again, and then notifies _EventPurchaseSuccess.
    /// </summary>
    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);

        foreach (Data_Shop_CashRow data in TableManager._DATA_SHOP_CASH.m_Data.Values)
        {
            if (data.m_ID_GooglePlay != purchase.productId) continue;

            GameManager.Payment(data);
            GameAnalytics.NewBusinessEventGooglePlay(GetCurrency(purchase.productId), data.m_InCent, purchase.type, purchase.productId, "CashShop", purchase.originalJson, purchase.signature);

            FACEBOOK.LogPurchase(data.m_InCent * 0.01f);
        }

        // Set on any successful purchase, even when no table row matched.
        GameManager.isFreeModeAds = false;

        // The consume result is only logged by the consume handlers.
        GoogleIAB.consumeProduct(purchase.productId);

        if (_EventPurchaseSuccess != null)
        {
            _EventPurchaseSuccess(purchase.productId);
        }
    }
    /// <summary>
    /// The error text and response code are only logged; the callback receives an empty string.
    /// </summary>
    void purchaseFailedEvent(string error, int response)
    {
        Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);

        if (_EventPurchaseFail != null)
        {
            _EventPurchaseFail(string.Empty);
        }
    }
    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
      }
    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }

}
