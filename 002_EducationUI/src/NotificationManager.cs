/*
 * Wraps the UTNotifications manager to keep one repeating daily login reminder scheduled. Awake
 * subscribes to the plugin's registration, click and receive events. When notifications are
 * allowed, it also initialises the plugin and cancels everything pending. Registration, login,
 * clicks and delivery of the login notification all lead into ScheduleLogin. ScheduleLogin cancels
 * the existing login reminder and schedules a new one at a slot chosen from the NTP clock,
 * repeating every 24 hours. A clicked notification is held in a field until
 * HandleClickNotification consumes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//推送ID
public class UTNotificationId
{
    /// <summary>
    /// Id shared by scheduling, cancelling and ReceiveNotification, so a received login notice can
    /// be recognised and rescheduled.
    /// </summary>
    public const int Login = 1;//登录推送
}

public sealed class NotificationManager : SingletonData<NotificationManager>
{
    /// <summary>
    /// Twelve hours in seconds (43200), used as an offset from ZeroTimeStamp when choosing the
    /// reminder time.
    /// </summary>
    public const int LocalNotificationLoginTime = 12 * 3600;//推送检测时间  12 ;
    //通知
    UTNotifications.ReceivedNotification _clickedNotification;

    public void HandleLogin()
    {
        if (!GetNotificationsAllowed()) { return; }
        OnDidRegisterLocalNotification();
        HandleClickNotification();
    }

    //处理点击通知
    public void HandleClickNotification()
    {
        // The field is cleared after handling so each click is processed once.
        if (_clickedNotification == null) { return; }
        ReceiveNotification(_clickedNotification);
        _clickedNotification = null;
    }

    //每日登录通知表现
    public void ScheduleLogin()
    {
        // Cancelling first keeps a single login reminder; it runs even when the check below
        // returns early, which leaves none scheduled.
        CancelNotification(UTNotificationId.Login);
        if (EducationUI.EducationNode.Instance == null)
        {
            return;
        }
        string text =Common.LocalizedStringForKey("忙完了没，不上来耍两剑嘛？");
        int waitTime = 0; //距离多久，用于设置推送

        // Both marks count back from ZeroTimeStamp, by 43200 s and 14400 s. The branches pick the
        // first mark still ahead, or else ZeroTimeStamp plus 43200. Example: time = ZeroTimeStamp
        // - 20000 is past the first mark but not the second, so waitTime = 20000 - 14400 = 5600.
        int twelveTime = NTPManger.Instance.ZeroTimeStamp - NotificationManager.LocalNotificationLoginTime;
        int twentyTime = NTPManger.Instance.ZeroTimeStamp - (4 * 3600);
        if (NTPManger.Instance.time > twelveTime)
        {
            if (NTPManger.Instance.time > twentyTime)
            {
                // Past both marks, the target is 43200 s after ZeroTimeStamp; e.g. time =
                // ZeroTimeStamp - 1000 gives waitTime 44200.
                waitTime = NTPManger.Instance.ZeroTimeStamp + NotificationManager.LocalNotificationLoginTime - NTPManger.Instance.time;
                Debug.Log("取第二天 中午 12点 的时间差 " + waitTime);
            }
            else
            {
                waitTime = twentyTime - NTPManger.Instance.time;
                Debug.Log("取当天 晚上 8点 的时间差 " + waitTime);
            }
        }
        else
        {
            waitTime = twelveTime - NTPManger.Instance.time;
            Debug.Log("取当天 中午 12点 的时间差 " + waitTime);
        }
        // Repeats every 86400 s (one day); the empty title is replaced by the localized app name
        // inside the call.
        CreateRepeatingScheduledNotifications(waitTime, 86400, string.Empty, text, UTNotificationId.Login);
    }

    //收到通知 到达指定时间自动调用
    public void ReceiveNotification(UTNotifications.ReceivedNotification notification)
    {
        Debug.Log("NotificationManager.ReceiveNotification : " + notification.id);
        // Only the login id triggers a reschedule; other ids are just logged.
        if (notification.id == UTNotificationId.Login)
        {
            ScheduleLogin();
        }
    }

    //当注册好了
    public void OnDidRegisterLocalNotification()
    {
        ScheduleLogin();
    }

    //初始化时调用，目的相当于 onLoad()
    public void Register()
    {

    }

    protected override void OnInit()
    {
    }

    //------------------------------------------------------------
    //推送表现
    //------------------------------------------------------------
    //========开启推送========
    //在游戏开始的时候进行监听 - - _
    public void Awake()
    {
        UTNotifications.Manager notificationManager = UTNotifications.Manager.Instance;
        // Subscribing happens before the allowed check, so the callbacks are wired even when
        // notifications are off.
        notificationManager.OnSendRegistrationId += new UTNotifications.Manager.OnSendRegistrationIdHandler(this.SendRegistrationId);
        notificationManager.OnNotificationClicked += new UTNotifications.Manager.OnNotificationClickedHandler(this.OnNotificationClicked);
        notificationManager.OnNotificationsReceived += new UTNotifications.Manager.OnNotificationsReceivedHandler(this.OnNotificationsReceived);

        if (GetNotificationsAllowed())
        {
            Initialize();
            // Clears pending notifications and the badge at start-up; the reminder is added again
            // later through ScheduleLogin.
            CancelAllNotifications();
        }

    }

    //开启通知
    private void Initialize()
    {
        UTNotifications.Manager notificationManager = UTNotifications.Manager.Instance;

        // The boolean result decides whether the badge is reset; the enabled flag below is only
        // logged.
        bool initResult = notificationManager.Initialize(true, 0);//android only
        Debug.Log("NotificationManager.UTNotifications Initialize: " + initResult.ToString());

        bool enabled = notificationManager.NotificationsEnabled();
        Debug.Log("NotificationManager.UTNotifications enabled: " + enabled.ToString());

        if (initResult)
        {
            SetBadge(0);
            //set badge - iOS only
        }
    }

    private void SetBadge(int count)
    {
        UTNotifications.Manager.Instance.SetBadge(count);
    }

    //检测通知是否开启
    public bool GetNotificationsAllowed()
    {
        return UTNotifications.Manager.Instance.NotificationsAllowed();
    }



    ///========回调========
    //开启推送后回调
    private void SendRegistrationId(string providerName, string registrationId)
    {
        // The generated identifier is only written to the log; the registration itself just
        // triggers rescheduling.
        string identifier = Common.GenerateGlobalUniqueIdentifier();
        Debug.Log("NotificationManager.Identifier " + identifier + " providerName " + providerName + " registrationId " + registrationId);
        OnDidRegisterLocalNotification();
    }

    //点击通知回调 包括在游戏中接收通知
    private void OnNotificationClicked(UTNotifications.ReceivedNotification notification)
    {
        // Stored first so HandleClickNotification can read it and then clear it.
        _clickedNotification = notification;
        Debug.Log("NotificationManager.Click Notification id: " + _clickedNotification.id);
        HandleClickNotification();
    }

    //接收通知回调
    private void OnNotificationsReceived(IList<UTNotifications.ReceivedNotification> receivedNotifications)
    {
        // Only the first notification in the batch is acted on; an empty list does nothing.
        if (receivedNotifications.Count > 0)
        {
            UTNotifications.ReceivedNotification notification = receivedNotifications[0];
            Debug.Log("NotificationManager.OnNotificationsReceived id: " + notification.id);
            ReceiveNotification(notification);
        }
    }


    //============取消推送==============
    //无限时间接触通知
    public void UnregistersNotification()
    {
        UTNotifications.Manager.Instance.SetNotificationsEnabled(false);
    }


    //取消所有通知
    public void CancelAllNotifications()
    {
        UTNotifications.Manager.Instance.CancelAllNotifications();
        SetBadge(0);

        Debug.Log("NotificationManager.CancelAllNotifications");
    }


    //根据ID取消某条通知
    public void CancelNotification(int id)
    {
        if (!GetNotificationsAllowed()) { return; }
        UTNotifications.Manager.Instance.CancelNotification(id);
        Debug.Log("NotificationManager.CancelNotification:" + id);

    }

    //============统一设置推送==============
    //注册通知表现
    private void RegisterNotifications()
    {
        Initialize();
    }

    //等待time -> 回调OnNotificationsReceived
    public void CreateScheduledNotifications(int time, string title, string text, int id)
    {
        Debug.Log("NotificationManager.CreateScheduledNotifications in time: " + time);
        if (!GetNotificationsAllowed()) { return; }

        // The title argument is overwritten with the localized app name, so a caller's title has
        // no effect; the text is passed through localization.
        title = Common.LocalizedStringForKey("AppName");
        Debug.Log("NotificationManager.Manager.Instance.ScheduleNotification in time: " + time);
        UTNotifications.Manager.Instance.ScheduleNotification(time, title, Common.LocalizedStringForKey(text), id, null, "default", 1,null);
    }

    //等待firstTriggerInSeconds -> 回调OnNotificationsReceived ->重复intervalSeconds
    public void CreateRepeatingScheduledNotifications(int firstTriggerInSeconds, int intervalSeconds, string title, string text, int id)
    {
        Debug.Log("NotificationManager.CreateRepeatingScheduledNotifications in firstTriggerInSeconds: " + firstTriggerInSeconds);
        Debug.Log("NotificationManager.CreateRepeatingScheduledNotifications in intervalSeconds: " + intervalSeconds);
        if (!GetNotificationsAllowed()) { return; }

        title = Common.LocalizedStringForKey("AppName");
        UTNotifications.Manager.Instance.ScheduleNotificationRepeating(firstTriggerInSeconds, intervalSeconds, title, Common.LocalizedStringForKey(text), id, null, "default", 1,null);
    }

    //是否bind了通知
    public bool HasRegisterNotification()
    {
        return GetNotificationsAllowed();
    }
}
