using System;

namespace EVVANOR
{
    /// <summary>
    /// Local notifications: OnNotificationClick receives the ID of the notification that the
    /// player opened the game from.
    /// </summary>
    public class LocalNotification
    {
        public static Action<int> OnNotificationClick;
    }
}
