using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.localpushnotification
{
    /// <summary>
    /// Schedules the notifications of the subscribed generators when the game goes to the background,
    /// and cancels them when it comes back.
    /// </summary>
    public class LocalPushNotificationApi : MonoBehaviour
    {
        readonly List<LocalPushNotificationGenerator> generators = new List<LocalPushNotificationGenerator>();
        public readonly List<PendingNotification> scheduled = new List<PendingNotification>();

        public void SubscribeNotificationGenerator(LocalPushNotificationGenerator generator)
        {
            generators.Add(generator);
        }

        public void ScheduleNotifications()
        {
            CancelNotifications();
            foreach (LocalPushNotificationGenerator generator in generators)
            {
                foreach (PendingNotification notification in generator.GenerateNotifications() ?? new PendingNotification[0]) // none before the game runs
                {
                    scheduled.Add(notification);
                    Debug.Log("#LocalPush# Scheduled " + notification);
                }
            }
        }

        public void CancelNotifications()
        {
            if (scheduled.Count > 0)
                Debug.Log("#LocalPush# Cancelled " + scheduled.Count + " notifications");
            scheduled.Clear();
        }

        void OnApplicationPause(bool paused)
        {
            if (paused)
                ScheduleNotifications();
            else
                CancelNotifications();
        }

        void OnApplicationQuit()
        {
            ScheduleNotifications();
        }
    }
}
