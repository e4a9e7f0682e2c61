// Stand-in for the Facebook SDK's Facebook.Unity.FB: Init succeeds on a later frame and calls back; app events and purchases are logged.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool shown);

    public sealed class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            EngineLoop.Post(() =>
            {
                IsInitialized = true;
                onInitComplete();
            });
        }

        public static void ActivateApp()
        {
            Debug.Log("[Facebook] ActivateApp");
        }

        public static void LogAppEvent(string logEvent)
        {
            Debug.Log("[Facebook] LogAppEvent " + logEvent);
        }

        public static void LogPurchase(float amount, string currency)
        {
            Debug.Log("[Facebook] LogPurchase " + amount + " " + currency);
        }
    }
}
