/*
 * Drives the game's service layer through the GameTest harness: sound playback and its saved
 * settings, the notification centre, the daily login reminder, statistics fan-out, the
 * rewarded-video ad flow and its request timeout, SDK start-up, login callbacks, anti-addiction
 * mapping and the SDK function menu. Time passes only through Frames, and Restart starts the game
 * again on the same saved data. Results are checked against what recording hosts collected, such
 * as LightGameSDKHost.Calls, AppsFlyer.Events and FirebaseAnalytics.Events. Tests that need only
 * the SDK call StartSdk first; the others reach it through Global.Instance followed by three
 * frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClockStone;
using FairyGUI;
using FenvaDex.Union;
using Firebase.Analytics;
using GameLib.NotificationCenter;
using UnityEngine;
using Xunit;

/// <summary>Issue 5: sound, notification centre, reminders, statistics, ads and the SDK functions.</summary>
public class ServiceTests : GameTest
{
    /// <summary>
    /// Initialises the SDK manager, then lets two frames pass so that start-up work queued for
    /// later frames has run before the instance is handed back.
    /// </summary>
    static LGSDKManager StartSdk()
    {
        LGSDKManager.InitManager();
        Frames(2);
        return LGSDKManager.Instance;
    }

    /// <summary>
    /// Text of the GRoot child named "Toast", or null while no such child exists; the menu test
    /// depends on that null once the toast has expired.
    /// </summary>
    static string Toast => GRoot.inst.GetChild("Toast")?.text;

    [Fact]
    public void SoundPlaysPausesStopsMutesAndKeepsItsSwitches()
    {
        // configAll has to run before any play call, and it runs again after Restart for the same
        // reason.
        SingletonData<SoundManager>.Instance.configAll();
        AudioObject music = SoundManager.playMusic("EducationBGM", 1, 0);
        // The listener must sit on the AudioController object itself, or nothing played here would
        // be heard.
        Assert.NotNull(SingletonMonoBehaviour<AudioController>.DoesInstanceExist().GetComponent<AudioListener>());
        Assert.Same(music, AudioController.GetCurrentMusic());
        SoundManager.pauseMusic();
        Assert.True(music.IsPaused());
        SoundManager.resumeMusic();
        Assert.False(music.IsPaused());
        // A volume of 0.5 shows up unchanged in volumeTotal, so no other factor scales the music
        // in this setup.
        SoundManager.setMusicVolume(0.5f);
        Assert.Equal(0.5f, music.volumeTotal);

        AudioObject sfx = SoundManager.playSFX("ShopBGM", 1);
        // Muting effects zeroes the effect that is already playing and also FairyGUI's Stage
        // volume, so UI sounds go silent as well.
        SoundManager.setSFXMuted(true);
        Assert.Equal(0f, sfx.volumeTotal);
        Assert.Equal(0f, Stage.inst.soundVolume);
        SoundManager.stopSFX();
        SoundManager.stopMusic();
        Assert.Empty(AudioController.GetPlayingAudioObjects(true));

        // The saved switches and volumes are applied when the sound system next starts.
        SoundManager.setMusicSwitchSetting(false);
        // Unlike the direct setters above, these settings calls are persisted, which is why they
        // survive the Restart below.
        SoundManager.setSFXVolumeSetting(0.25f);
        Restart();
        SingletonData<SoundManager>.Instance.configAll();
        // With the saved music switch off, playMusic returns null rather than an AudioObject,
        // while effects still play at the stored 0.25.
        Assert.Null(SoundManager.playMusic("EducationBGM"));
        Assert.Equal(0.25f, AudioController.GetCategoryVolume(SoundManager.CategorySFX));
        Assert.NotNull(SoundManager.playSFX("ShopBGM"));
    }

    [Fact]
    public void NotificationCenterDeliversPostsToRegisteredTargets()
    {
        var center = NotificationCenter.Default;
        object a = new object(), b = new object(), source = new object();
        var got = new List<string>();
        // The handler receives the name as Message, the posted value as UserInfo and the sender as
        // Source, giving "a:svc.job:7:True".
        center.Register("svc.job", a, msg => got.Add("a:" + msg.Message + ":" + msg.UserInfo + ":" + (msg.Source == source)));
        center.Register("svc.job", b, msg => got.Add("b"));

        // Targets are called in registration order, so a's entry comes before b's.
        center.Post("svc.job", source, 7);
        Assert.Equal(new[] { "a:svc.job:7:True", "b" }, got);

        // Given only a name, RemoveRegister drops every target under that name and returns true
        // here; the later post reaches no one.
        Assert.True(center.RemoveRegister("svc.job"));
        center.Post("svc.job", source, 8);
        Assert.Equal(2, got.Count);
    }

    [Fact]
    public void NotificationCenterLimitsOncePerNameUntilClearAndRemovesByActionTargetOrName()
    {
        var center = NotificationCenter.Default;
        object a = new object(), b = new object();
        var got = new List<string>();
        NotificationDelegate a1 = msg => got.Add("a1"), a2 = msg => got.Add("a2");
        center.Register("svc.rule", a, a1);
        center.Register("svc.rule", a, a2);
        center.Register("svc.rule", b, msg => got.Add("b"));
        center.Register("svc.other", b, msg => got.Add("other"));

        // The fourth argument limits the name to one post: the second post is dropped, yet all
        // three handlers of the first post run, including both actions of target a.
        center.Post("svc.rule", null, null, true);
        center.Post("svc.rule", null, null, true);
        Assert.Equal(new[] { "a1", "a2", "b" }, got);
        // Clear resets the once-per-name record, so the same limited post goes through again.
        center.Clear();
        got.Clear();
        center.Post("svc.rule", null, null, true);
        Assert.Equal(new[] { "a1", "a2", "b" }, got);

        got.Clear();
        // Removal works at three levels: one action of one target, then every action of a target
        // under a name, then a target under every name.
        center.RemoveRegister("svc.rule", a, a1);
        center.Post("svc.rule", null, null);
        Assert.Equal(new[] { "a2", "b" }, got);
        got.Clear();
        center.RemoveRegister("svc.rule", a);
        center.Post("svc.rule", null, null);
        Assert.Equal(new[] { "b" }, got);
        got.Clear();
        center.RemoveRegister(b);
        center.Post("svc.rule", null, null);
        center.Post("svc.other", null, null);
        Assert.Empty(got);

        // A posted message goes back to the pool and is handed out again.
        NotificationMessage seen = null;
        // The handler keeps the message it was given, so the test can compare it with what the
        // pool hands out next.
        center.Register("svc.pool", a, msg => seen = msg);
        center.Post("svc.pool", null, "first");
        // After Post the message returns to the pool, and CreateMessage hands out that same object
        // with UserInfo overwritten, so a handler must not keep a message after it returns.
        Assert.Same(seen, NotificationMessage.CreateMessage("svc.pool", null, "second"));
        Assert.Equal("second", seen.UserInfo);
        center.RemoveRegister("svc.pool");
    }

    /// <summary>The reminder is due at 12:00 or 20:00 local time, within the next day.</summary>
    static void AssertDueAtNoonOrEight(UTNotifications.ScheduledNotification reminder)
    {
        // triggerTime is on the realtimeSinceStartup clock, so subtracting the current value gives
        // the remaining wait, which must lie between zero and one day.
        float wait = reminder.triggerTime - Time.realtimeSinceStartup;
        Assert.InRange(wait, 0, 86400);
        // Adding the wait to the NTP time in Unix seconds gives the due moment; the extra 30 s
        // stops a due time a few seconds early from falling into the previous minute, so 11:59:50
        // becomes 12:00:20, which still reads as hour 12, minute 0.
        DateTime due = DateTimeOffset.FromUnixTimeSeconds(NTPManger.Instance.time + (long)Math.Round(wait) + 30).ToLocalTime().DateTime;
        Assert.Contains(due.Hour, new[] { 12, 20 });
        Assert.Equal(0, due.Minute);
    }

    [Fact]
    public void EveryStartSchedulesTheDailyReminderWhichReschedulesWhenItFires()
    {
        // Entering the game logs in, which leaves exactly one scheduled reminder, repeating every
        // 86400 s.
        EducationTests.Enter();
        var manager = UTNotifications.Manager.Instance;
        var reminder = Assert.Single(manager.Scheduled);
        Assert.Equal(UTNotificationId.Login, reminder.notification.id);
        Assert.Equal(86400, reminder.intervalSeconds);
        Assert.Equal(Common.LocalizedStringForKey("AppName"), reminder.notification.title);
        Assert.Equal(Common.LocalizedStringForKey("忙完了没，不上来耍两剑嘛？"), reminder.notification.text);
        AssertDueAtNoonOrEight(reminder);

        // Delivering the reminder makes the game schedule a new instance instead of keeping the
        // old one, and the new one must again fall at 12:00 or 20:00.
        Assert.True(manager.Deliver(UTNotificationId.Login));
        var next = Assert.Single(manager.Scheduled);
        Assert.NotSame(reminder, next);
        AssertDueAtNoonOrEight(next);

        // A second start on the same data logs in again and schedules the reminder anew.
        Restart();
        EducationTests.Enter();
        AssertDueAtNoonOrEight(Assert.Single(UTNotifications.Manager.Instance.Scheduled));
    }

    [Fact]
    public void StatisticsFanOutAndStartUpStartsBuglyAndApm()
    {
        // One ad-show call reaches both sinks: AppsFlyer gets an AD_VIEW event with the ad type
        // and scene, and Firebase gets an event named gt_ad_show.
        Singleton<StatManager>.Instance.gt_ad_show(AdsTypeDesc.AdTypeRewardVideo, AdsPosition.AdPositionType4);
        var view = Assert.Single(AppsFlyer.Events);
        Assert.Equal(CustomInAppEvents.AD_VIEW, view.Key);
        Assert.Equal(CustomInAppEvents.AD_REWARDED_VIDEO, view.Value[CustomInAppEvents.AD_TYPE]);
        Assert.Equal(AdsPosition.AdPositionType4, view.Value[CustomInAppEvents.AD_SCENE]);
        Assert.Equal("gt_ad_show", Assert.Single(FirebaseAnalytics.Events).Name);

        Singleton<StatManager>.Instance.statAliveTime("user1", 42f);
        // AppsFlyer receives the time as the string "42", while Firebase receives the user id and
        // then the float 42 widened to the double 42.0.
        Assert.Equal("42", AppsFlyer.Events.Last().Value["af_time"]);
        Assert.Equal(new object[] { "user1", 42.0 }, FirebaseAnalytics.Events.Last().Parameters.Select(p => p.Value));

        // Reading Global.Instance creates the global object; three frames pass before the crash
        // reporter and APM are started and AppsFlyer's customer id is set to the device id.
        Assert.NotNull(Global.Instance);
        Frames(3);
        Assert.True(BuglyAgent.Started);
        Assert.Equal("YOUR_BUGLY_APP_ID", BuglyAgent.AppId);
        Assert.True(ApmAgent.Started);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, AppsFlyer.CustomerUserID);

        // Quitting records a logout event whose second parameter is LogoutMethod.Kill converted to
        // a double.
        Application.Quit();
        var logout = FirebaseAnalytics.Events.Last();
        Assert.Equal("gt_game_logout", logout.Name);
        Assert.Equal((double)LogoutMethod.Kill, logout.Parameters[1].Value);
    }

    [Fact]
    public void RewardedVideoRewardsOnlyAnAdThatFillsAndPlaysToTheEnd()
    {
        StartSdk();
        var ads = SingletonData<AdsManager>.Instance;
        var results = new List<bool>();
        var played = new List<string>();
        int timeouts = 0;
        ads.requestAdTimeoutEvent += type => timeouts++;
        ads.playAdResultEvent += (scene, button, type, result) => played.Add(scene + " " + button + " " + result);

        // With no ad filled, the first call still returns true and starts a request, while a
        // second call for the same ad is refused while that request is pending.
        Assert.True(ads.ShowRewardedVideoAd("免费能量", "energy", results.Add));
        Assert.False(ads.ShowRewardedVideoAd("免费能量", "energy", results.Add));
        // Within two frames the unfilled request ends as a timeout: the callback receives false
        // once and the timeout event fires once.
        Frames(2);
        Assert.Equal(new[] { false }, results);
        Assert.Equal(1, timeouts);

        // With a filled ad that is also marked as rewarded, the ad plays to the end and the
        // callback receives true.
        LightGameSDKHost.FillNextRewardVideoAd();
        LightGameSDKHost.RewardNextShownAd();
        Assert.True(ads.ShowRewardedVideoAd("免费能量", "energy", results.Add));
        Frames(5);
        Assert.Equal(new[] { false, true }, results);
        // playAdResultEvent reports scene, button and result for both attempts, and the scene name
        // maps to AdPositionType4 in the AD_VIEW event.
        Assert.Equal(new[] { "免费能量 energy False", "免费能量 energy True" }, played);
        Assert.Equal(AdsPosition.AdPositionType4, AppsFlyer.Events.Single(e => e.Key == CustomInAppEvents.AD_VIEW).Value[CustomInAppEvents.AD_SCENE]);
    }

    [Fact]
    public void AdRequestsArePendingOneAtATimeAndTimeOutAfterSixtySeconds()
    {
        var sdk = StartSdk();
        var failed = new List<string>();
        Action<string, string> onFailed = (slot, args) => failed.Add(slot);
        LGSDKManager.OnRewardedVideoFailedEvent += onFailed;
        try
        {
            // A request sets status to Request; a second slot asked for while it is pending fails
            // at once through the event, and only one load call reaches the host.
            sdk.RequestRewardedVideo("slotA");
            Assert.Equal(AdsStatus.Request, sdk.status);
            sdk.RequestRewardedVideo("slotB");
            Assert.Equal(new[] { "slotB" }, failed);
            Assert.Single(LightGameSDKHost.Calls, c => c.StartsWith("LoadRewardVideoAd"));

            // The network never answers slotA: the request fails after 60 s and a new one may go.
            LightGameSDKHost.Reset();
            // At 60 frames per second, 59 * 60 = 3540 frames is 59 s, still inside the limit; the
            // 61 frames after it bring the total to 3601, past the 3600 of 60 s, so the request
            // fails.
            Frames(59 * 60);
            Assert.Equal(AdsStatus.Request, sdk.status);
            Frames(61);
            Assert.Equal(new[] { "slotB", "slotA" }, failed);
            Assert.Equal(AdsStatus.Failed, sdk.status);
            // After the failure the slot may be requested again, and exactly one new load call
            // goes out.
            sdk.RequestRewardedVideo("slotA");
            Assert.Single(LightGameSDKHost.Calls, c => c.StartsWith("LoadRewardVideoAd"));
        }
        finally
        {
            // The event is static, so it has to be unsubscribed or the handler would stay attached
            // after this test.
            LGSDKManager.OnRewardedVideoFailedEvent -= onFailed;
        }
    }

    [Fact]
    public void AnAdNotWatchedToTheEndGivesNoRewardAndResultsWaitUntilTheGameResumes()
    {
        Assert.NotNull(Global.Instance);
        Frames(3);
        var ads = SingletonData<AdsManager>.Instance;
        var results = new List<bool>();
        LightGameSDKHost.FillNextRewardVideoAd();
        Assert.True(ads.ShowRewardedVideoAd("免费能量", "energy", results.Add));
        // While the game is paused the result is held back, even after five frames.
        EngineHost.SendApplicationPause(true);
        Frames(5);
        Assert.Empty(results);
        // The held result arrives inside the resume call itself; it is false because the ad was
        // not watched to the end, and the slot has no ad left afterwards.
        EngineHost.SendApplicationPause(false);
        Assert.Equal(new[] { false }, results);
        Assert.False(LGSDKManager.Instance.HasAdAvailable(AdsConfig.RewardedVideoSlot));
    }

    [Fact]
    public void SdkStartUpRegistersItsCallbacksAndDeliversRealNameResults()
    {
        Assert.NotNull(Global.Instance);
        Frames(3);
        var sdk = LGSDKManager.Instance;
        Assert.NotNull(sdk);
        Assert.True(LightGameSDKHost.Initialized);
        // Start-up calls Init before anything else, passing the app id and the channel.
        Assert.Equal("Init YOUR_APP_ID jrtt", LightGameSDKHost.Calls[0]);
        Assert.Equal(5, LightGameSDKHost.PrivacyPermissions.Length);
        // Five privacy permissions are declared, and the phone-state permission is requested when
        // needed.
        Assert.Contains(LightGameSDKHost.Calls, c => c.StartsWith("RequestPermissionIfNecessary android.permission.READ_PHONE_STATE"));
        Assert.Equal(AbTestValue.a, Global.Instance.abtest.value);
        Assert.True(sdk.IsVisitor());

        // An anti-addiction code of -5001 sets the time-used window.
        LightGameSDKHost.TriggerAntiAddiction(-5001, "time used", true);
        Assert.Equal(CertWindowType.QuitByTimeUsed, sdk.popupCertWindowType);

        var got = new List<string>();
        RealNameVerifiedSuccAction succ = adult => got.Add("verified " + adult);
        RealNameVerifiedFailAction fail = () => got.Add("not verified");
        Action deviceSucc = () => got.Add("device verified"), deviceFail = () => got.Add("device not verified");
        LGSDKManager.realNameVerifiedSuccAction += succ;
        LGSDKManager.realNameVerifiedFailAction += fail;
        LGSDKManager.getDeviceRealNameVerifiedSuccAction += deviceSucc;
        LGSDKManager.getDeviceRealNameVerifiedFailAction += deviceFail;
        try
        {
            // Both real-name answers arrive on a later frame rather than inside the calls, and
            // they arrive in the order the calls were made.
            sdk.RealNameVerified();
            sdk.GetDeviceRealNameVerifiedInfo();
            Assert.Empty(got);
            Frames(2);
            Assert.Equal(new[] { "not verified", "device not verified" }, got);
        }
        finally
        {
            // These events are static, so each handler is removed again whatever the outcome.
            LGSDKManager.realNameVerifiedSuccAction -= succ;
            LGSDKManager.realNameVerifiedFailAction -= fail;
            LGSDKManager.getDeviceRealNameVerifiedSuccAction -= deviceSucc;
            LGSDKManager.getDeviceRealNameVerifiedFailAction -= deviceFail;
        }
    }

    [Fact]
    public void LoginSwitchAndBindGoToTheSdkAndReportItsFailure()
    {
        var sdk = StartSdk();
        var failed = new List<int>();
        Action<LGSDKBaseResult> onFailed = r => failed.Add(r.Errno);
        LGSDKManager.OnAccountLoginFailed += onFailed;
        try
        {
            // Each of the three requests fails with errno -1, and all three failures reach
            // OnAccountLoginFailed within two frames.
            sdk.NormalLogin();
            sdk.SwitchAccount();
            sdk.VisitorAccountBind();
            Frames(2);
        }
        finally
        {
            LGSDKManager.OnAccountLoginFailed -= onFailed;
        }
        Assert.Equal(new[] { -1, -1, -1 }, failed);

        // A success reaches the listeners, and the session token and mobile number stay out of the log.
        var user = new LGUser { NickName = "nick", Token = "session-token-1", OpenID = "open-1", Mobile = "13800000000", IsLogin = true };
        var succeeded = new List<LGUser>();
        Action<LGUser> onSucceeded = succeeded.Add;
        LGSDKManager.OnAccountLoginSuccess += onSucceeded;
        System.IO.TextWriter console = Console.Out;
        var log = new System.IO.StringWriter();
        // Console output is captured so the test can check what the success callbacks write to the
        // log.
        Console.SetOut(log);
        try
        {
            // The login, switch and bind callbacks each pass the same user object on to
            // OnAccountLoginSuccess.
            new LoginCallback().OnSuc(user);
            new SwitchAccountCallback().OnSuc(user);
            new AccountBindCallback().OnSuc(user);
        }
        finally
        {
            Console.SetOut(console);
            LGSDKManager.OnAccountLoginSuccess -= onSucceeded;
        }
        Assert.Equal(new[] { user, user, user }, succeeded);
        // The log shows the open id but leaves out the session token and the mobile number.
        Assert.Contains("open-1", log.ToString());
        Assert.DoesNotContain("session-token-1", log.ToString());
        Assert.DoesNotContain("13800000000", log.ToString());
    }

    [Fact]
    public void AntiAddictionResultsMapToTheirCertWindows()
    {
        var sdk = StartSdk();
        var expected = new[] { CertWindowType.QuitByTimeUsed, CertWindowType.QuitByInLimitDuration, CertWindowType.QuitByGuestRecreate, CertWindowType.QuitByGuestExperenceTimeUsed };
        for (int i = 0; i < 4; i++)
        {
            // The codes -5001 to -5004 map in order to the four windows, so for i = 2 the code
            // -5003 gives QuitByGuestRecreate.
            LightGameSDKHost.TriggerAntiAddiction(-5001 - i, "limit", true);
            Assert.Equal(expected[i], sdk.popupCertWindowType);
        }
        // The unmapped code -5005 with false leaves the previous window in place.
        LightGameSDKHost.TriggerAntiAddiction(-5005, "other", false);
        Assert.Equal(CertWindowType.QuitByGuestExperenceTimeUsed, sdk.popupCertWindowType);

        for (int i = 0; i < 4; i++)
        {
            // The JSON path maps limitType 1 to 4 onto the same four windows.
            sdk.getAntiAddictionInfo("{\"limitType\":" + (i + 1) + ",\"canPlayTime\":0}");
            Assert.Equal(expected[i], sdk.popupCertWindowType);
        }
        sdk.getAntiAddictionInfo("{\"limitType\":1,\"canPlayTime\":0}");
        // limitType 5 with play time left does not change the window, so the value from limitType
        // 1 remains.
        sdk.getAntiAddictionInfo("{\"limitType\":5,\"canPlayTime\":10}");
        Assert.Equal(CertWindowType.QuitByTimeUsed, sdk.popupCertWindowType);
    }

    [Fact]
    public void SdkFunctionItemsShowTheSdkAnswersAsToasts()
    {
        StartSdk();
        // The amount of 600 reappears in the payment calls as notify_interval=600 and as
        // "QueryPaySupport 600".
        PaymentFunctionScript.Instance.Total_amount = "600";
        // Each row names a menu section and item, the expected toast text and the expected prefix
        // of a host call; a null toast or call means that part is not checked.
        var items = new (string section, string item, string toast, string call)[]
        {
            ("login_function", "check_if_visitors", "isVisitor : True", null),
            ("login_function", "login", "login OnFail:{-1} | errorMsg:{login is not supported}", "Login"),
            ("login_function", "switch_account", "switch OnFail:{-1} | errMsg:{login is not supported}", "SwitchAccount"),
            ("login_function", "guest_account_binding", "Account bind OnFail:{-1} | errMsg:{login is not supported}", "BindAccount"),
            ("login_function", "clear_account_token", "clear token", "ClearToken"),
            ("payment_function", "payment", "code = -1 error=payment is not supported; unpaid", "Pay app_name=product_01&notify_interval=600"),
            ("payment_function", "check_if_payment_is_supported", "code = -1 error=payment is not supported", "QueryPaySupport 600"),
            ("real_name_system", "real_name_authentication", "RealNameVerified OnFail:-3,errMsg:real-name verification is not available; not verified", null),
            ("real_name_system", "check_if_the_real_name_authentication", "get device Verified onSuc isRealNameVerified:False---isAdult:False", null),
            ("ad", "load_reward_ad_v", "OnRewardError-- code : 20001--message : no ad fill", "LoadRewardVideoAd YOUR_REWARD_AD_V_CODE_ID"),
            ("ad", "show_reward_ad", "请先加载广告", null),
            ("appreciation_functions", "webview_browser", null, "StartBrowser https://community.example/uapp/front/community?from=2"),
            ("screen_recording", "start", "example screen record OnFail : -1,errMsg:screen recording is not supported", "ScreenRecordOperate START"),
            ("screen_recording", "on_click_sharing_of_dou_yin", "请先录制视频", null),
            ("dou_yin_share", "share_pictures", "DouYinShare OnFail:-1,errMsg:Douyin share is not supported", "DouYinShare PICTURE"),
            ("dou_yin_share", "on_click_quality_video_sharing", "HighQuality video share fail:-1:Douyin share is not supported", "HighQualityVideoShare"),
            ("cross_promotion", "show_cross_promotion_window", null, "ShowFloatWindow 0 0 "),
            ("feedback_system", "user_feedback", null, "OpenUserFeedback"),
            ("feedback_system", "customer_system", "open onFail: code=-2,msg=no account is logged in", "OpenCustomerSystem"),
            ("user_reach", "email_system", "MailFetchCallBack OnFail : code = -2--msg  = no account is logged in", "FetchMail"),
            ("float_ball", "float_ball_create", null, "CreateBall"),
            ("game_settings", "Playing_background_music", "play music", "PlayBackgroundMusic"),
        };
        foreach (var (section, item, toast, call) in items)
        {
            // Calls are cleared for each item so that Contains only sees what this click sent, and
            // the two frames let the asynchronous answers post their toast.
            LightGameSDKHost.Calls.Clear();
            FunctionDispatcher.HandleItemClick(section, item);
            Frames(2);
            if (toast != null) Assert.Equal(toast, Toast);
            if (call != null) Assert.Contains(LightGameSDKHost.Calls, c => c.StartsWith(call));
        }
        // No login succeeded, so the open id is still empty.
        Assert.Equal("", LiteDataUtil.GetOpenId());
        // After 120 frames the last toast has expired and the child is gone.
        Frames(120);
        Assert.Null(Toast);
    }
}
