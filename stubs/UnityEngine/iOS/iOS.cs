// Stand-in for UnityEngine.iOS: device services of an iPhone; this is not one, so there is no backup to
// exclude a path from and no notification service to register with.
using System;

namespace UnityEngine.iOS
{
    public sealed class Device
    {
        public static void SetNoBackupFlag(string path)
        {
        }
    }

    [Flags]
    public enum NotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4,
    }

    public sealed class NotificationServices
    {
        public static void RegisterForNotifications(NotificationType notificationTypes)
        {
        }
    }
}
