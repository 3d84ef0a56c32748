// Stand-in for the UTNotifications plugin (namespace UTNotifications): local notifications are kept
// in a schedule instead of going to the OS. A scheduled notification is received (the
// OnNotificationsReceived event) when Time.realtimeSinceStartup reaches its time, checked each
// frame, or at once when the host calls Deliver(id). Notifications are allowed and enabled unless
// the game turns them off.
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ReceivedNotification
    {
        public int id;
        public string title;
        public string text;
    }

    /// <summary>A notification button; the game passes none.</summary>
    public sealed class Button { }

    /// <summary>Host side: one pending notification.</summary>
    public sealed class ScheduledNotification
    {
        public ReceivedNotification notification;
        /// <summary>Time.realtimeSinceStartup at which it is next received.</summary>
        public float triggerTime;
        /// <summary>Seconds between repeats; 0 for a one-shot notification.</summary>
        public int intervalSeconds;
    }

    public class Manager : MonoBehaviour
    {
        public delegate void OnSendRegistrationIdHandler(string providerName, string registrationId);
        public delegate void OnNotificationClickedHandler(ReceivedNotification notification);
        public delegate void OnNotificationsReceivedHandler(IList<ReceivedNotification> receivedNotifications);

        static Manager s_Instance;

        public event OnSendRegistrationIdHandler OnSendRegistrationId;
        public event OnNotificationClickedHandler OnNotificationClicked;
        public event OnNotificationsReceivedHandler OnNotificationsReceived;

        bool m_Initialized;
        bool m_Enabled = true;
        readonly List<ScheduledNotification> m_Scheduled = new List<ScheduledNotification>();

        /// <summary>The one manager, made on first use on a hidden object kept across scenes.</summary>
        public static Manager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    var go = new GameObject("UTNotificationsManager") { hideFlags = HideFlags.HideInHierarchy };
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<Manager>();
                }
                return s_Instance;
            }
        }

        /// <summary>Host side: the pending notifications, soonest first.</summary>
        public IReadOnlyList<ScheduledNotification> Scheduled => m_Scheduled;

        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            m_Initialized = true;
            return true;
        }

        public bool NotificationsEnabled() => m_Enabled;
        public bool NotificationsAllowed() => m_Enabled;

        public void SetNotificationsEnabled(bool enabled)
        {
            m_Enabled = enabled;
            if (!enabled) m_Scheduled.Clear();
        }

        /// <summary>There is no app icon to badge here.</summary>
        public void SetBadge(int badgeNumber) { }

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1, ICollection<Button> buttons = null) =>
            Schedule(triggerInSeconds, 0, title, text, id);

        public void ScheduleNotificationRepeating(int firstTriggerInSeconds, int intervalSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1, ICollection<Button> buttons = null) =>
            Schedule(firstTriggerInSeconds, intervalSeconds, title, text, id);

        public void CancelNotification(int id) => m_Scheduled.RemoveAll(s => s.notification.id == id);

        public void CancelAllNotifications() => m_Scheduled.Clear();

        /// <summary>Host side: the notification with this id is received now (its schedule moves on
        /// first, so the handlers may cancel or reschedule it). False when none is scheduled.</summary>
        public bool Deliver(int id)
        {
            ScheduledNotification s = m_Scheduled.Find(x => x.notification.id == id);
            if (s == null) return false;
            Receive(s);
            return true;
        }

        void Schedule(int inSeconds, int interval, string title, string text, int id)
        {
            if (!m_Initialized)
            {
                Debug.LogError("UTNotifications: Manager is not initialized");
                return;
            }
            if (!m_Enabled) return;
            CancelNotification(id);
            var notification = new ReceivedNotification { id = id, title = title, text = text };
            Insert(new ScheduledNotification { notification = notification, triggerTime = Time.realtimeSinceStartup + inSeconds, intervalSeconds = interval });
        }

        void Insert(ScheduledNotification s)
        {
            int i = m_Scheduled.FindIndex(x => x.triggerTime > s.triggerTime);
            m_Scheduled.Insert(i < 0 ? m_Scheduled.Count : i, s);
        }

        // Moves a received notification on: a repeating one to its next time, a one-shot one out.
        void Advance(ScheduledNotification s)
        {
            m_Scheduled.Remove(s);
            if (s.intervalSeconds <= 0) return;
            do s.triggerTime += s.intervalSeconds; while (s.triggerTime <= Time.realtimeSinceStartup);
            Insert(s);
        }

        void Receive(ScheduledNotification s)
        {
            Advance(s);
            OnNotificationsReceived?.Invoke(new List<ReceivedNotification> { s.notification });
        }

        // Receives what is due at the start of the frame; what the handlers schedule waits a frame.
        void Update()
        {
            float now = Time.realtimeSinceStartup;
            foreach (var s in m_Scheduled.FindAll(x => x.triggerTime <= now))
                if (m_Scheduled.Contains(s) && s.triggerTime <= now) Receive(s);
        }
    }
}
