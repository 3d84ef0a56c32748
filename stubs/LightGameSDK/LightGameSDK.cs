// Stand-in for the LightGame SDK core (LightGameSDK, its config, A/B log manager, customer system,
// and the LightGameSdkHelper namespace). Init succeeds; login, payment, share and screen recording
// are not supported on this host; real-name answers "not verified"; the user is a visitor.
// Callbacks arrive on a later frame (see LGCallbackQueue), never inside the call that asked.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class LightGameSDK
{
    // The stand-in's own result codes for what this host cannot do.
    internal const int ErrNotSupported = -1;
    internal const int ErrNotLoggedIn = -2;
    internal const int ErrNotVerified = -3;

    static LightGameSDK s_Sdk;

    internal LightGameConfig config;
    internal bool initialized;
    internal string[] permissions;
    ILGPrivacyPolicyCallback privacyCallback;
    internal ILGAntiAddictionGlobalCallback antiAddictionCallback;
    readonly List<ILGSdkInitCallback> initCallbacks = new List<ILGSdkInitCallback>();
    readonly LGAdManager adManager = new LGAdManager();
    readonly CustomerSystemService customerSystem = new CustomerSystemService();

    LightGameSDK() { }

    internal static void Forget() => s_Sdk = null;

    public static LightGameSDK GetSDK() => s_Sdk ?? (s_Sdk = new LightGameSDK());

    /// <summary>Starts the SDK; on the next frame the privacy callback is asked for its permissions
    /// and every init callback gets OnInitSuccess (Android path).</summary>
    public static void Init(LightGameConfig config)
    {
        LightGameSDKHost.Record("Init", config.appId, config.channel);
        var sdk = GetSDK();
        sdk.config = config;
        LGCallbackQueue.Later(() =>
        {
            if (sdk.privacyCallback != null) sdk.permissions = sdk.privacyCallback.onUserAgree();
            sdk.initialized = true;
            foreach (var cb in sdk.initCallbacks.ToArray()) cb.OnInitSuccess();
        });
    }

    /// <summary>There is no permission system on this host: the request is only recorded.</summary>
    public static void RequestPermissionIfNecessary()
    {
        var asked = GetSDK().permissions ?? new string[0];
        LightGameSDKHost.Record("RequestPermissionIfNecessary", asked);
    }

    /// <summary>Unity's current activity, as the device stand-in answers it.</summary>
    public static AndroidJavaObject GetActivity()
    {
        return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>Builds the order info: the fields as sorted key=value pairs plus an MD5 signature over
    /// them and the key.</summary>
    public static string BuildSign(string openId, string orderNo, string subject, string totalAmount, string notifyUrl,
        string appName, string urlPath, long tradeTime, int notifyIntervalSec, string tsCodeText, string signType, string key)
    {
        if (signType != "MD5") throw new NotSupportedException("sign type " + signType);
        var fields = new SortedDictionary<string, string>(StringComparer.Ordinal)
        {
            ["app_name"] = appName, ["notify_interval"] = notifyIntervalSec.ToString(), ["notify_url"] = notifyUrl,
            ["open_id"] = openId, ["out_order_no"] = orderNo, ["subject"] = subject, ["total_amount"] = totalAmount,
            ["trade_time"] = tradeTime.ToString(), ["ts_code_text"] = tsCodeText, ["url_path"] = urlPath,
        };
        var plain = new StringBuilder();
        foreach (var f in fields)
            if (!string.IsNullOrEmpty(f.Value)) plain.Append(plain.Length > 0 ? "&" : "").Append(f.Key).Append('=').Append(f.Value);
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(plain + "&key=" + key));
        return plain + "&sign_type=MD5&sign=" + Convert.ToHexString(hash).ToLowerInvariant();
    }

    public void SetPrivacyPolicyCallback(ILGPrivacyPolicyCallback callback) => privacyCallback = callback;

    public void SetAntiAddictionGlobalCallback(ILGAntiAddictionGlobalCallback callback) => antiAddictionCallback = callback;

    /// <summary>Called with OnInitSuccess when init completes, or on the next frame if it already has.</summary>
    public void AddSdkInitCallback(ILGSdkInitCallback callback)
    {
        initCallbacks.Add(callback);
        if (initialized) LGCallbackQueue.Later(callback.OnInitSuccess);
    }

    public LGAdManager GetADManager() => adManager;

    public CustomerSystemService GetCustomerSystemService() => customerSystem;

    // There is no account service here: login, switch and bind each answer OnFail.
    static LGSDKBaseResult LoginNotSupported => new LGSDKBaseResult { Errno = ErrNotSupported, ErrMsg = "login is not supported" };

    public void Login(ILGLoginCallback callback)
    {
        LightGameSDKHost.Record("Login");
        LGCallbackQueue.Later(() => callback.OnFail(LoginNotSupported));
    }

    public void SwitchAccount(ILGSwitchAccountCallback callback)
    {
        LightGameSDKHost.Record("SwitchAccount");
        LGCallbackQueue.Later(() => callback.OnFail(LoginNotSupported));
    }

    public void BindAccount(ILGAccountBindCallback callback)
    {
        LightGameSDKHost.Record("BindAccount");
        LGCallbackQueue.Later(() => callback.OnFail(LoginNotSupported));
    }

    /// <summary>No account ever logs in here, so the user is always a visitor.</summary>
    public bool IsVisitor() => true;

    /// <summary>No token is held (no login), so there is nothing to clear.</summary>
    public void ClearToken() => LightGameSDKHost.Record("ClearToken");

    /// <summary>The verification page cannot be completed here: always OnFail, never verified.</summary>
    public void RealNameVerified(ILGRealNameVerifiedCallback callback)
    {
        LightGameSDKHost.Record("RealNameVerified");
        LGCallbackQueue.Later(() => callback.OnFail(new LGSDKBaseResult { Errno = ErrNotVerified, ErrMsg = "real-name verification is not available; not verified" }));
    }

    /// <summary>The query succeeds and answers: not verified, not adult.</summary>
    public void GetDeviceRealNameVerifiedInfo(ILGDeviceRealNameVerifiedInfoCallback callback)
    {
        LightGameSDKHost.Record("GetDeviceRealNameVerifiedInfo");
        LGCallbackQueue.Later(() => callback.OnSuc(false, false));
    }

    // Pages and windows have nothing to show on this host; the calls are recorded.
    public void StartBrowser(string url) => LightGameSDKHost.Record("StartBrowser", url);
    public void OpenUserFeedback() => LightGameSDKHost.Record("OpenUserFeedback");
    public void ShowFloatWindow(int x, int y, string extra) => LightGameSDKHost.Record("ShowFloatWindow", x, y, extra);
    public void DestoryFloatWindow(string extra) => LightGameSDKHost.Record("DestoryFloatWindow", extra);
    public void PlayBackgroundMusic() => LightGameSDKHost.Record("PlayBackgroundMusic");
    public void StopBackgroundMusic() => LightGameSDKHost.Record("StopBackgroundMusic");

    /// <summary>Payment is not supported: OnPayResult with an error code, nothing paid.</summary>
    public void Pay(string orderInfo, ILGPayCallback callback)
    {
        LightGameSDKHost.Record("Pay", orderInfo);
        LGCallbackQueue.Later(() => callback.OnPayResult(ErrNotSupported, "payment is not supported; unpaid"));
    }

    public void QueryPaySupport(long totalAmount, ILGPaySupportCallback callback)
    {
        LightGameSDKHost.Record("QueryPaySupport", totalAmount);
        LGCallbackQueue.Later(() => callback.OnResponse(ErrNotSupported, "payment is not supported"));
    }

    public bool CheckSupDouYinShare() => false;

    public void DouYinShare(LGDouyinShareDTO dto, ILGDouYinShareCallback callback)
    {
        LightGameSDKHost.Record("DouYinShare", dto.shareType, string.Join(",", dto.filePaths));
        LGCallbackQueue.Later(() => callback.OnFail(new LGDouYinShareResult { Errno = ErrNotSupported, ErrMsg = "Douyin share is not supported" }));
    }

    public void HighQualityVideoShare(ILGHighQualityDouyinShareCallback callback, ILGDouyinShareVideoPreviewCallback previewCallback)
    {
        LightGameSDKHost.Record("HighQualityVideoShare");
        LGCallbackQueue.Later(() => callback.OnError(ErrNotSupported, "Douyin share is not supported"));
    }

    public void RecordQuickShare(LGDouyinShareDTO dto, ILGQuickDouyinShareCallback callback, ILGDouyinShareVideoPreviewCallback previewCallback)
    {
        LightGameSDKHost.Record("RecordQuickShare", string.Join(",", dto.filePaths));
        LGCallbackQueue.Later(() => callback.OnError(ErrNotSupported, "Douyin share is not supported"));
    }

    public void ScreenRecordOperate(LGScreenRecordDTO dto, ILGScreenRecordCallback callback)
    {
        LightGameSDKHost.Record("ScreenRecordOperate", dto.Operate);
        LGCallbackQueue.Later(() => callback.OnFail(new LGScreenRecordResult { Errno = ErrNotSupported, ErrMsg = "screen recording is not supported" }));
    }

    /// <summary>Mail needs a logged-in account; there never is one here.</summary>
    public void FetchMail(ILGMailFetchCallBack callback)
    {
        LightGameSDKHost.Record("FetchMail");
        LGCallbackQueue.Later(() => callback.OnFail(ErrNotLoggedIn, "no account is logged in"));
    }
}

public class LightGameConfig
{
    public enum LoginMode { SLIENT }

    internal string appId, appName, companyName, companyAddress, channel;
    internal PrivacyTime privacyStart, privacyEnd;
    internal bool debug, showFailToast, enableFloatBall;
    internal LoginMode loginMode;

    public class Builder
    {
        readonly LightGameConfig c = new LightGameConfig();

        public Builder AppID(string appId) { c.appId = appId; return this; }
        public Builder AppName(string appName) { c.appName = appName; return this; }
        public Builder AppCompanyName(string name) { c.companyName = name; return this; }
        public Builder AppPrivacyTime(PrivacyTime start, PrivacyTime end) { c.privacyStart = start; c.privacyEnd = end; return this; }
        public Builder AppCompanyRegisterAddress(string address) { c.companyAddress = address; return this; }
        public Builder Channel(string channel) { c.channel = channel; return this; }
        public Builder Debug(bool debug) { c.debug = debug; return this; }
        public Builder LoginMode(LightGameConfig.LoginMode mode) { c.loginMode = mode; return this; }
        public Builder ShowFailToast(bool show) { c.showFailToast = show; return this; }
        public Builder EnableFloatBall(bool enable) { c.enableFloatBall = enable; return this; }
        public LightGameConfig Build() => c;
    }
}

public class PrivacyTime
{
    internal readonly int year, month, day;
    public PrivacyTime(int year, int month, int day) { this.year = year; this.month = month; this.day = day; }
}

/// <summary>Event log and A/B settings. There is no A/B server here: no version, no session id, and
/// every key answers the caller's default.</summary>
public static class LGLogManager
{
    public static string GetAbSrvVersion() => "";
    public static string GetSsid() => "";
    public static string GetAbConfig(string key, string defaultValue) => defaultValue;
}

/// <summary>Customer service chat; it needs a logged-in account, which there never is here.</summary>
public class CustomerSystemService
{
    internal int pollingIntervalSecond;

    internal CustomerSystemService() { }

    public void OpenCustomerSystem(IOpenCustomerSystemCallback callback)
    {
        LightGameSDKHost.Record("OpenCustomerSystem");
        LGCallbackQueue.Later(() => callback.OnFail(LightGameSDK.ErrNotLoggedIn, "no account is logged in"));
    }

    public void SetPollingUnreadMessageIntervalSecond(int seconds) => pollingIntervalSecond = seconds;

    /// <summary>The first poll fails (not logged in), which ends the polling.</summary>
    public void StartPollingUnreadMessageCount(IFindUnReadMessageCountCallback callback)
    {
        LightGameSDKHost.Record("StartPollingUnreadMessageCount", pollingIntervalSecond);
        LGCallbackQueue.Later(() => callback.OnFail(LightGameSDK.ErrNotLoggedIn, "no account is logged in"));
    }
}

/// <summary>Host-side calls (tests only; the real SDK has none of them).</summary>
public static class LightGameSDKHost
{
    static bool s_FillNextRewardVideo, s_RewardNextShow;

    /// <summary>Every call the game made into the SDK, as "Name arg arg ...", in order.</summary>
    public static readonly List<string> Calls = new List<string>();

    public static bool Initialized => LightGameSDK.GetSDK().initialized;

    /// <summary>What the privacy callback answered at init (the permissions the game wants).</summary>
    public static string[] PrivacyPermissions => LightGameSDK.GetSDK().permissions;

    /// <summary>The next rewarded-video load request (LoadRewardVideoAd/LoadExpressRewardAd) fills.</summary>
    public static void FillNextRewardVideoAd() => s_FillNextRewardVideo = true;

    /// <summary>The next rewarded ad that is shown plays to the end and verifies its reward.</summary>
    public static void RewardNextShownAd() => s_RewardNextShow = true;

    /// <summary>Fires the anti-addiction global callback the game registered, now.</summary>
    public static void TriggerAntiAddiction(int errno, string errMsg, bool exitApp)
    {
        LightGameSDK.GetSDK().antiAddictionCallback?.onTriggerAntiAddiction(
            new LGAntiAddictionGlobalResult { Errno = errno, ErrMsg = errMsg, ExitApp = exitApp });
    }

    /// <summary>Forgets the SDK's state, queued callbacks, recorded calls and test switches.</summary>
    public static void Reset()
    {
        s_FillNextRewardVideo = s_RewardNextShow = false;
        Calls.Clear();
        LGCallbackQueue.Clear();
        LightGameSDK.Forget();
    }

    internal static bool TakeFill() { bool f = s_FillNextRewardVideo; s_FillNextRewardVideo = false; return f; }
    internal static bool TakeReward() { bool r = s_RewardNextShow; s_RewardNextShow = false; return r; }

    internal static void Record(string name, params object[] args)
    {
        var sb = new StringBuilder(name);
        foreach (var a in args) sb.Append(' ').Append(a is string[] list ? string.Join(",", list) : a);
        Calls.Add(sb.ToString());
    }
}

/// <summary>Delivers SDK callbacks on later frames, from a hidden MonoBehaviour made on first use.</summary>
sealed class LGCallbackQueue : MonoBehaviour
{
    static LGCallbackQueue s_Ticker;
    static readonly List<(int frame, Action action)> s_Queue = new List<(int, Action)>();

    internal static void Later(Action action, int frames = 1)
    {
        if (s_Ticker == null)
        {
            // Only a host reset destroys the ticker: what was queued belongs to the run before it.
            s_Queue.Clear();
            var go = new GameObject("LightGameSDK") { hideFlags = HideFlags.HideInHierarchy };
            DontDestroyOnLoad(go);
            s_Ticker = go.AddComponent<LGCallbackQueue>();
        }
        s_Queue.Add((Time.frameCount + frames, action));
    }

    internal static void Clear() => s_Queue.Clear();

    void Update()
    {
        // One at a time, so a callback that throws leaves the rest for the next frame.
        for (int i = s_Queue.FindIndex(e => e.frame <= Time.frameCount); i >= 0; i = s_Queue.FindIndex(e => e.frame <= Time.frameCount))
        {
            Action action = s_Queue[i].action;
            s_Queue.RemoveAt(i);
            action();
        }
    }
}

namespace LightGameSdkHelper
{
    /// <summary>The qualified form LightGameSdkHelper.LightGameSDK.X(...) the game uses for these
    /// calls; each goes to the one SDK instance (global::LightGameSDK.GetSDK()).</summary>
    public static class LightGameSDK
    {
        public static void SetPrivacyPolicyCallback(ILGPrivacyPolicyCallback callback) => global::LightGameSDK.GetSDK().SetPrivacyPolicyCallback(callback);
        public static void SetAntiAddictionGlobalCallback(ILGAntiAddictionGlobalCallback callback) => global::LightGameSDK.GetSDK().SetAntiAddictionGlobalCallback(callback);
        public static void AddSdkInitCallback(ILGSdkInitCallback callback) => global::LightGameSDK.GetSDK().AddSdkInitCallback(callback);
        public static LGAdManager GetADManager() => global::LightGameSDK.GetSDK().GetADManager();
    }

    /// <summary>The SDK's float ball. The player holds no ad voucher here, so OnReward is never called.</summary>
    public static class LGFloatBallUtils
    {
        public static void CreateBall() => LightGameSDKHost.Record("CreateBall");
        public static void TryShowAdVolumeInRewardVideoScene(ILGAdVolumeRewardCallBack callback) => LightGameSDKHost.Record("TryShowAdVolumeInRewardVideoScene");
        public static void ExitAdVolumeMode() => LightGameSDKHost.Record("ExitAdVolumeMode");
    }

    /// <summary>The SDK's mail page; it has nothing to show on this host, so the call is recorded.</summary>
    public class MailUiManager
    {
        public static MailUiManager Instance { get; } = new MailUiManager();

        MailUiManager() { }

        public void ShowMailUi(string mailsJson) => LightGameSDKHost.Record("ShowMailUi", mailsJson);
    }
}
