// Stand-in for the UTNotifications plug-in (local notifications): a plain stand-in that keeps the scheduled
// notifications in a list (replacing one with the same id), cancels them, and prints each through Debug.Log.
// Nothing is shown by an operating system.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    /// <summary>One scheduled notification. IntervalSeconds is 0 for a one-time notification.</summary>
    public sealed class ScheduledNotification
    {
        public int Id { get; internal set; }
        public DateTime TriggerTime { get; internal set; }
        public int IntervalSeconds { get; internal set; }
        public bool Repeating => IntervalSeconds > 0;
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public IReadOnlyDictionary<string, string> UserData { get; internal set; }
        public string NotificationProfile { get; internal set; }
        public int BadgeNumber { get; internal set; }

        public override string ToString() =>
            "#" + Id + " \"" + Title + "\" \"" + Text + "\" at " + TriggerTime.ToString("yyyy-MM-dd HH:mm:ss") +
            (Repeating ? " every " + IntervalSeconds + " s" : "");
    }

    public class Manager
    {
        private static Manager instance;
        private readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();

        public static Manager Instance => instance ??= new Manager();

        public bool Initialized { get; private set; }
        public IReadOnlyList<ScheduledNotification> ScheduledNotifications => scheduled;

        /// <summary>
        /// All three arguments are ignored and the call always returns true, whereas the plug-in's
        /// result reports whether initialization succeeded.
        /// </summary>
        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            Initialized = true;
            Debug.Log("Notifications: initialized");
            return true;
        }

        public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id,
            IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
        {
            Add(new ScheduledNotification
            {
                Id = id, TriggerTime = triggerDateTime, Title = title, Text = text, UserData = Copy(userData),
                NotificationProfile = notificationProfile, BadgeNumber = badgeNumber
            });
        }

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id,
            IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
        {
            ScheduleNotification(DateTime.Now.AddSeconds(triggerInSeconds), title, text, id, userData, notificationProfile, badgeNumber);
        }

        public void ScheduleNotificationRepeating(int firstTriggerInSeconds, int intervalSeconds, string title, string text, int id,
            IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
        {
            Add(new ScheduledNotification
            {
                Id = id, TriggerTime = DateTime.Now.AddSeconds(firstTriggerInSeconds), IntervalSeconds = intervalSeconds,
                Title = title, Text = text, UserData = Copy(userData), NotificationProfile = notificationProfile, BadgeNumber = badgeNumber
            });
        }

        public void CancelNotification(int id)
        {
            if (scheduled.RemoveAll(n => n.Id == id) > 0) Debug.Log("Notifications: cancelled #" + id);
        }

        public void CancelAllNotifications()
        {
            scheduled.Clear();
            Debug.Log("Notifications: all cancelled");
        }

        /// <summary>Forgets every notification and the initialization (for a host starting over).</summary>
        public static void Reset() { instance = null; }

        private void Add(ScheduledNotification n)
        {
            if (!Initialized) Debug.LogWarning("Notifications: scheduling before Initialize");
            scheduled.RemoveAll(x => x.Id == n.Id);
            scheduled.Add(n);
            Debug.Log("Notifications: scheduled " + n);
        }

        private static IReadOnlyDictionary<string, string> Copy(IDictionary<string, string> d) =>
            d == null ? null : new Dictionary<string, string>(d);
    }
}
