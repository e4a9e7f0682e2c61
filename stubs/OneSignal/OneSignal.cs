// Stand-in for the OneSignal SDK's OneSignal class: it keeps tags, the subscription and the opened-notification handler; a notification arrives only when the start opens one (OpenNotification).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// In namespace OneSignalPush, which the game imports (an empty namespace would not reach another assembly).
namespace OneSignalPush
{
    public static class OneSignal
    {
        public enum OSInFocusDisplayOption { Notification }

        public delegate void NotificationOpened(OSNotificationOpenedResult result);

        public delegate void IdsAvailableCallback(string userId, string pushToken);

        public class UnityBuilder
        {
            NotificationOpened mOpened;

            public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
            {
                mOpened = handler;
                return this;
            }

            public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display) { return this; }

            // A notification opened before the handler was given is handed over now, as the SDK does when it starts the app.
            public void EndInit()
            {
                sOpened = mOpened;
                foreach (OSNotificationOpenedResult result in sWaiting)
                    sOpened(result);
                sWaiting.Clear();
            }
        }

        static NotificationOpened sOpened;
        static readonly List<OSNotificationOpenedResult> sWaiting = new List<OSNotificationOpenedResult>();

        // What the service keeps for this device: the tags sent, and whether it is subscribed (readable by the start and tests);
        // the subscription is kept on the device (a file in the save folder) across starts of the program, as the SDK keeps it.
        public static readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        public static bool subscribed { get { return !File.Exists(Unsubscribed); } }

        static string Unsubscribed { get { return Path.Combine(Application.persistentDataPath, "OneSignal_unsubscribed"); } }

        // Stand-in only: a new start of the program has sent no tags and has no handler yet.
        internal static void Reset()
        {
            tags.Clear();
            sOpened = null;
            sWaiting.Clear();
        }

        public static UnityBuilder StartInit(string appID, string googleProjectNumber)
        {
            return new UnityBuilder();
        }

        public static void SendTag(string tagName, string tagValue)
        {
            tags[tagName] = tagValue;
        }

        public static void SetSubscription(bool enable)
        {
            if (enable) File.Delete(Unsubscribed);
            else
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(Unsubscribed, "");
            }
        }

        // No push service is reached here: the device gets a local id and no push token.
        public static void IdsAvailable(IdsAvailableCallback callback)
        {
            EngineLoop.Post(() => callback("local-player", null));
        }

        // Stand-in only: the player taps a notification that carries this payload. An unsubscribed device gets none.
        public static void OpenNotification(Dictionary<string, object> additionalData)
        {
            if (!subscribed)
                return;
            OSNotificationOpenedResult result = new OSNotificationOpenedResult();
            result.notification = new OSNotification();
            result.notification.payload = new OSNotificationPayload();
            result.notification.payload.additionalData = additionalData;
            if (sOpened == null)
                sWaiting.Add(result);
            else
                sOpened(result);
        }
    }
}
