// Stand-in for the OneSignal push SDK: initialisation does nothing; no notification ever arrives.
public class OneSignal
{
    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static OSInFocusDisplayOption inFocusDisplayType;

    public static UnityBuilder StartInit(string appId, string googleProjectNumber = null)
    {
        return new UnityBuilder();
    }

    public class UnityBuilder
    {
        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            return this;
        }

        public void EndInit()
        {
        }
    }
}

public class OSNotificationOpenedResult
{
}

namespace OneSignalPush.MiniJSON
{
    // Marker so the namespaces OneSignalPush and OneSignalPush.MiniJSON that src imports exist.
    internal static class Json
    {
    }
}
