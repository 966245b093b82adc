// Stand-in for the phone's local notification service (device OS): keeps scheduled notifications by id with their
// fire time and prints them. Nothing is shown; tests read what is scheduled through Scheduled.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Notifications
{
    public class ScheduledNotification
    {
        internal ScheduledNotification(int id, DateTime fireTime)
        {
            this.id = id;
            this.fireTime = fireTime;
        }

        public int id { get; private set; }

        public DateTime fireTime { get; private set; }
    }

    public static class PhoneNotifications
    {
        private static readonly Dictionary<int, ScheduledNotification> scheduled = new Dictionary<int, ScheduledNotification>();

        // What is scheduled, soonest first.
        public static IReadOnlyList<ScheduledNotification> Scheduled
        {
            get { return scheduled.Values.OrderBy(n => n.fireTime).ThenBy(n => n.id).ToList().AsReadOnly(); }
        }

        // Scheduling an id again replaces the earlier notification.
        public static void Schedule(int id, string title, string body, DateTime fireTime)
        {
            scheduled[id] = new ScheduledNotification(id, fireTime);
            Debug.Log("[Phone] notification " + id + " scheduled for " + fireTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)
                + ": " + title + " - " + body);
        }

        public static void Cancel(int id)
        {
            if (scheduled.Remove(id))
            {
                Debug.Log("[Phone] notification " + id + " cancelled");
            }
        }

        public static void CancelAll()
        {
            scheduled.Clear();
            Debug.Log("[Phone] all notifications cancelled");
        }
    }
}
