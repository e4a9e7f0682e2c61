// Stand-in for the OneSignal SDK's OSNotificationOpenedResult, OSNotification and OSNotificationPayload (only what the game reads).
using System.Collections.Generic;

namespace OneSignalPush
{
    public class OSNotificationOpenedResult
    {
        public OSNotification notification;
    }

    public class OSNotification
    {
        public OSNotificationPayload payload;
    }

    public class OSNotificationPayload
    {
        public Dictionary<string, object> additionalData;
    }
}
