// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics and its enums): the events are logged.
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// These calls only write the event to the Unity log, whereas the real SDK sends events to the
    /// GameAnalytics servers.
    /// </summary>
    public enum GAProgressionStatus { Start, Complete, Fail }

    public enum GAResourceFlowType { Source, Sink }

    public class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("[GameAnalytics] design " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log("[GameAnalytics] design " + eventName + " " + eventValue);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Debug.Log("[GameAnalytics] progression " + progressionStatus + " " + progression01 + ":" + progression02);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Debug.Log("[GameAnalytics] resource " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType,
            string receipt, string signature)
        {
            Debug.Log("[GameAnalytics] business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
        }
    }
}
