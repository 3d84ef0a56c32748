/*
 * Holds one process-wide object that ties app lifecycle events, screen measurements and shared UI
 * overlays together. The constructor creates a hidden GameObject that persists across scenes,
 * attaches a GlobalController, and derives the screen-ratio flags. Awake reads the Android locale
 * and time zone into CommonConfig, prepares the avatar cache folder, subscribes to network-loading
 * notifications and starts the A/B config. Start then initialises the channel, crash-reporting and
 * notification SDKs. Each Update runs guide steps, Escape handling, the 1- and 5-second timers and
 * the flushing of merged toast notices. The guide layer, collect-animation node and network
 * spinner are created lazily on GRoot and kept in fields so later calls reuse them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using CommonUI;
using GameLib.NotificationCenter;
using GameHTTP;
using Google.Protobuf;
using GuideUI;

/// <summary>
/// Signature for the static OnPause event; the argument is true when the app goes to the background
/// and false when it returns.
/// </summary>
public delegate void OnApplicationPauseDelegate(bool pauseStatus);
public delegate void OnApplicationFocusDelegate(bool focusStatus);

//need destroy when game close 
public class Global
{
    /// <summary>
    /// Both events are raised before any of this class's own handling, so subscribers see the
    /// change even if a later step throws.
    /// </summary>
    public static event OnApplicationPauseDelegate OnPause;
    public static event OnApplicationFocusDelegate OnFocus;


    public float DesignScale = ScreenParams.Width / ScreenParams.Height; // iphoneX 2436 / 1125 = 2.1653 , iphone6 1334 / 750 = 1.777 iphone6p 1920 / 1080 = 1.777 ipa  2048 2732 / 1.34
    public void OnApplicationPause(bool pauseStatus)
    {
        Global.OnPause?.Invoke(pauseStatus);
        Debug.Log(string.Format("OnApplicationPause:this.pauseStatus.{0},pauseStatus.{1}", this.pauseStatus, pauseStatus));
        if (pauseStatus)
        {
            Common.Log("游戏暂停");
            // Stores the NTP clock at pause time so the resume branch can read it back.
            _onPauseTime = NTPManger.Instance.time;
            SingletonData<AdsManager>.Instance.onPause();
        }
        else
        {
            Common.Log("游戏回复");
            SingletonData<AdsManager>.Instance.onResume();
            // pauseStatus still holds the previous call's value here, because it is only updated
            // at the end of the method. The popup path therefore runs only on a real
            // pause-to-resume transition, not on a repeated resume call.
            if (this.pauseStatus)
            {
                int pausedSeconds = NTPManger.Instance.time - _onPauseTime;
                ReloadGame(false);
            }
            // The account SDK is re-initialised or re-activated on every resume, whether or not a
            // pause was seen first.
            ChannelManager.Instance.InitOrActiviteAccountSDK();
        }
        this.pauseStatus = pauseStatus;
    }

    public void OnApplicationFocus(bool focusStatus)
    {
        Debug.Log(string.Format("OnApplicationFocus:focusStatus.{0}", focusStatus));
        Global.OnFocus?.Invoke(focusStatus);
        if (!focusStatus)
        {
            // Alive time is the real seconds since focus was last gained, or since Awake. For
            // example, focus gained at 100.0 and lost at 160.5 gives 60.5. It is reported only
            // once user base data exists.
            float aliveTime = Time.realtimeSinceStartup - lastOpenTime;
            if (aliveTime > 0 && DataHandler<UserBaseDataHandler>.Instance.dataRoot != null)
            {
                Singleton<StatManager>.Instance.statAliveTime(DataHandler<UserBaseDataHandler>.Instance.dataRoot.userId, aliveTime);
            }
        }
        else
        {
            lastOpenTime = Time.realtimeSinceStartup;
        }
    }

    public void OnApplicationQuit()
    {
    }

    /// <summary>
    /// true reloads the loading scene; false only asks PopupManager to trigger its popup option,
    /// which is the path the resume handler takes.
    /// </summary>
    public void ReloadGame(bool reload)
    {
        if (reload)
        {
            SingletonData<PopupManager>.Instance.ReloadLoadingScene();
        }
        else
        {
            SingletonData<PopupManager>.Instance.TriggerPopupOption(true);
        }
    }

    #region instance

    private static object syncRoot = new object();
    private static Global _instance;

    /// <summary>
    /// Lazy, lock-protected accessor. Because the constructor creates a GameObject, the first
    /// access has to happen on Unity's main thread.
    /// </summary>
    public static Global Instance
    {
        get
        {
            lock (syncRoot)
            {
                if (Global._instance == null)
                {
                    // The constructor also writes _instance, so this assignment only repeats that.
                    Global._instance = new Global();
                }
            }
            return Global._instance;
        }
    }

    public Global()
    {
        // Set before anything else because the lines below read _instance.ScreenWH and
        // _instance.CurrentScale, which would be null on first construction otherwise. Calling
        // this public constructor directly replaces the current singleton.
        Global._instance = this;

        gameObject = new GameObject("Global");
        // Hidden from the hierarchy and marked DontDestroyOnLoad, so the controller and the
        // optional FPS display survive scene loads.
        gameObject.hideFlags = HideFlags.HideInHierarchy;
        gameObject.SetActive(true);
        UnityEngine.Object.DontDestroyOnLoad(gameObject);

        if (CommonConfig.canShowFPS)
        {
            gameObject.AddComponent<FPSDisplay>();
        }

        _controller = gameObject.AddComponent<GlobalController>();

        ScreenWH = new Vector2(Screen.width, Screen.height);
        // Aspect is width over height, so portrait screens give values below 1. 1080x2340 gives
        // about 0.4615, which makes isBang true (at or below 0.56). 1080x1920 gives 0.5625, just
        // above that cut, so isBang is false. isIpad is true whenever this ratio exceeds
        // DesignScale.
        CurrentScale = _instance.ScreenWH.x / _instance.ScreenWH.y;
        isIpad = (_instance.CurrentScale > _instance.DesignScale);
        isBang = (CurrentScale <= 0.56f);
        Common.Log("_instance.isIpad " + _instance.isIpad.ToString());
        Common.Log("_instance.isBang " + _instance.isBang.ToString());
    }

    #endregion

    #region base

    public GameObject gameObject;
    public Vector2 ScreenWH;
    /// <summary>
    /// GRoot size captured in Awake. SetFullScreenSaScale, the guide layer and the loading node
    /// size themselves from it, so they need Awake to have run first.
    /// </summary>
    public Vector2 GRootWH;
    public float CurrentScale;
    /// <summary>
    /// Written only by SetFullScreenSaScale and never below 1.
    /// </summary>
    public float FullScreenSaScale;
    public bool isBang;
    public bool isIpad;
    public bool isChinaUser;
    private string _avatarImagePath;
    /// <summary>
    /// Appended to a user id before hashing to build avatar file names.
    /// </summary>
    public const string AvatarJointKey = "0755TradeAndFight";

    public GlobalSceneType sceneType;

    private GlobalController _controller;
    private float lastOpenTime = 0;
    private int _onPauseTime = 0;
    private int _reloadTime = 60 * 60;
    /// <summary>
    /// Pause state from the previous OnApplicationPause call, compared on resume.
    /// </summary>
    private bool pauseStatus;

    #endregion

    #region 界面主方法
    /// <summary>
    /// Awake, Start, Update and OnDestroy are ordinary methods on a class that is not a
    /// MonoBehaviour, so Unity does not call them by itself; they run only when invoked.
    /// </summary>
    public void Awake()
    {
        Common.PropertyTestLog("Profile Global Awake ");

    GRootWH = GRoot.inst.size;

        lastOpenTime = Time.realtimeSinceStartup;
        Screen.orientation = ScreenOrientation.Portrait;
        CreateAvatarDirectory();
        CommonConfig.Device = "ANDROID";
        // Reads the Android default Locale through JNI. getISO3Country can return an empty string,
        // in which case MobileRegionJson keeps its previous value.
        using (AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale"))
        {
            using (AndroidJavaObject locale = localeClass.CallStatic<AndroidJavaObject>("getDefault"))
            {
                string country = locale.Call<string>("getISO3Country");
                if (!string.IsNullOrEmpty(country))
                {
                    // Stored as a JSON array holding a single three-letter country code.
                    CommonConfig.MobileRegionJson = JsonParse.SerializeObject(new List<string> { country });
                }

                Debug.Log("默认语言代码: " + locale.Call<string>("getLanguage"));
                Debug.Log("默认地区代码: " + locale.Call<string>("getCountry"));
                Debug.Log("---------------------------------------");
                Debug.Log("默认语言描述: " + locale.Call<string>("getDisplayLanguage"));
                Debug.Log("默认地区描述: " + locale.Call<string>("getDisplayCountry"));
                Debug.Log("默认语言,地区描述: " + locale.Call<string>("getDisplayName"));
                Debug.Log("---------------------------------------");
                Debug.Log("语言环境三字母缩写: " + locale.Call<string>("getISO3Language"));
                Debug.Log("国家环境三字母缩写: " + locale.Call<string>("getISO3Country"));
                Debug.Log("---------------------------------------");
            }
        }
        // 获取时区偏移
        using (AndroidJavaClass timeZoneClass = new AndroidJavaClass("java.util.TimeZone"))
        {
            using (AndroidJavaObject timeZone = timeZoneClass.CallStatic<AndroidJavaObject>("getDefault"))
            {
                // getRawOffset is in milliseconds and excludes daylight saving.
                int timeoffset = timeZone.Call<int>("getRawOffset");
                Debug.Log("current timeOffset = " + timeoffset);
                // Integer division truncates toward zero to whole hours. 28800000 gives 8,
                // 19800000 (+5:30) gives 5, and -12600000 (-3:30) gives -3.
                CommonConfig.TimeZone = timeoffset / 3600000;

                string name = timeZone.Call<string>("getDisplayName");
                Debug.Log("current getDisplayName " + name);
            }
        }
        // isChinaUser is never set inside this class, so this copies whatever other code assigned
        // before Awake, false by default.
        AdsConfig.isChinaUser = isChinaUser;
        Common.PropertyTestLog("Profile Global CommonConfig ");

        ConfigHandler<LocalizableDataHandler>.Instance.ReloadFairyLocalizable();
        Common.PropertyTestLog("Profile Global ReloadFairyLocalizable ");

        Debug.LogFormat("time zone:{0}", CommonConfig.TimeZone);
        Common.Log("mobileRegionJson:" + CommonConfig.MobileRegionJson);

        Common.PropertyTestLog("Profile Global FacebookManager InitOrActivate ");
        Common.PropertyTestLog("Profile Global InitializeNativeManifest ");
        // Paired with the RemoveRegister in OnDestroy; each NetworkLoading message adjusts the
        // spinner counter.
        NotificationCenter.Default.Register("NetworkLoading", this, (msg) => { NetworkLoadingHandler(msg); });
        // Creates a fresh AbTestConfig, replacing any earlier one.
        startAbtest();
    }

    public void OnDestroy()
    {
        NotificationCenter.Default.RemoveRegister("NetworkLoading", this, null);
    }

    public void Start()
    {
        Common.PropertyTestLog("Profile Global Start ");

        // Order: Appsflyer, then the account SDK, then crash reporting, then the notification
        // manager's own Awake.
        ChannelManager.Instance.InitAppsflyer();
        ChannelManager.Instance.InitOrActiviteAccountSDK();
        Common.PropertyTestLog("Profile Global InitOrActiviteAccountSDK ");
        InitBuglySDK();
        Common.PropertyTestLog("Profile Global InitBuglySDK ");
        Common.PropertyTestLog("Profile Global CheckStatisticWithKey ");

        Debug.Log("adsManager init" + ObjectConvert.toString(SingletonData<AdsManager>.Instance));
        SingletonData<NotificationManager>.Instance.Awake();
        Common.PropertyTestLog("Profile Global NotificationManager ");
    }

    /// <summary>
    /// 设置全面屏缩放比
    /// </summary>
    public void SetFullScreenSaScale()
    {
        Common.Log("GRoot.inst.width " + GRoot.inst.width);
        Common.Log("GRoot.inst.height " + GRoot.inst.height);
        // Each axis contributes its overflow ratio only when GRoot is larger than the design size
        // on that axis, otherwise 1, and the larger ratio wins. If GRoot is 10% wider than
        // ScreenParams.Width and no taller than ScreenParams.Height, the scale is 1.1. A GRoot
        // smaller on both axes still yields 1.
        float widthScale = 1;
        if (GRootWH.x > ScreenParams.Width)
        {
            widthScale = GRootWH.x / ScreenParams.Width;
        }
        float heightScale = 1;
        if (GRootWH.y > ScreenParams.Height)
        {
            heightScale = GRootWH.y / ScreenParams.Height;
        }
        FullScreenSaScale = Mathf.Max(widthScale, heightScale);
        Common.Log("this.FullScreenSaScale " + FullScreenSaScale);
    }

    /// <summary>
    /// 初始化自动化日志收集管理系统
    /// </summary>
    private void InitBuglySDK()
    {
        // Debug logging is off in production builds and on in all others.
        if (CommonConfig.IsProduction())
        {
            BuglyAgent.ConfigDebugMode(false);
            //不打日志
        }
        else
        {
            BuglyAgent.ConfigDebugMode(true);
            //打日志
        }
        // Defaults are configured before InitWithAppId, and the exception handler is enabled only
        // after it.
        BuglyAgent.ConfigDefault(CommonConfig.GetChannel(), Application.version, null, 0);
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        BuglyAgent.EnableExceptionHandler();
        BuglyAgent.PrintLog(LogSeverity.LogInfo, "Init the bugly sdk");
    }

    /// <summary>
    /// !!!在实际游戏中,尽量避免在FixedUpdate中进行逻辑
    /// </summary>
    public void Update()
    {
        // Per-frame order: guide step check, Escape handling, the 1 s and 5 s timers, then
        // flushing of merged notices.
        UpdateGuideStatus();
        CheckQuit();
        UpdateBySecond();
        UpdateFGUI();

    }

    /// <summary>
    /// 当前场景是否为教育版场景
    /// </summary>
    /// <returns></returns>
    public bool IsEduScene()
    {
        // Checks the active scene's build index and ignores sceneType. IsInEduScene reads the
        // sceneType field instead, so the two can disagree until sceneType is updated.
        return SceneManager.GetActiveScene().buildIndex == (int)SceneName.Education;
    }

    public bool IsInEduScene()
    {
        return this.sceneType == GlobalSceneType.SceneTypeEdu;
    }

    public void GetIpInfo()
    {
        // Fetches the JSON text asynchronously; the handler runs inside the callback.
        WWWGetJsonTextHelper.LoadJsonText(CommonConfig.GetIPInfoURL, (jsonText) =>
        {
            GetIpInfoHandler(ObjectConvert.toString(jsonText));
        });
    }

    private void GetIpInfoHandler(string jsonString)
    {
        Common.Log("jsonString " + jsonString);
        if (jsonString != null && jsonString != "")
        {
            JsonParse.DeserializeObject<Dictionary<string, object>>(jsonString);
        }
    }

    public void LoadNewScene(SceneName sceneIndex)
    {
        // Does nothing when the controller is missing. In UnloadUnusedAssets that also means the
        // callback is never invoked.
        if (gameObject != null && _controller != null)
        {
            _controller.LoadNewScene(sceneIndex);
        }
    }

    public void UnloadUnusedAssets(Action callback)
    {
        if (gameObject != null && _controller != null)
        {
            _controller.UnloadUnusedAssets(callback);
        }
    }

    private void quitApplication()
    {
        // The focus-loss and pause handlers are run by hand before quitting. This records the
        // alive-time stat and pause bookkeeping as if the app had been backgrounded.
        OnApplicationFocus(false);
        OnApplicationPause(true);
        Application.Quit();
    }

    #endregion

    #region 埋点

    public AbTestConfig abtest
    {
        get;private set;
    }

    public void startAbtest()
    {
        abtest = new AbTestConfig();
        abtest.initialize();
    }
    public void stopAbtest()
    {
    }

    #endregion 

    #region 头像相关
    protected void CreateAvatarDirectory()
    {
        // Called from Awake. Every avatar and share-picture path below starts with this folder, so
        // those methods need Awake to have run. A failed create is only logged.
        _avatarImagePath = Application.persistentDataPath + "/ImageCache/";
        if (!Directory.Exists(_avatarImagePath))
        {
            try
            {
                Directory.CreateDirectory(_avatarImagePath);
            }
            catch (Exception e)
            {
                Common.Log("创建头像文件夹失败  error " + ObjectConvert.toString(e));
            }
        }
    }

    public string SaveSharePicture(byte[] data,string name)
    {
        // The same path is returned whether or not the write succeeded, so callers cannot detect a
        // failure from it.
        string path = _avatarImagePath + name;
        try
        {
            File.WriteAllBytes(path, data);
        }
        catch (Exception e)
        {
            Common.Log("保存分享图片失败 error " + ObjectConvert.toString(e));
        }
        return path;
    }

    public string GetUserAvatarPath(string userId)
    {
        // The file name is the SHA1 of userId followed by AvatarJointKey, so one user always maps
        // to one name. GetUserAvatarServerPath builds the identical name under
        // CommonConfig.AvatarUrl.
        string avatarKey = string.Format("{0}{1}", userId, AvatarJointKey);
        return string.Format("{0}{1}.png", _avatarImagePath, StringConvert.SHA1(avatarKey));
    }

    public string GetUserAvatarServerPath(string userId)
    {
        string avatarKey = string.Format("{0}{1}", userId, AvatarJointKey);
        return string.Format("{0}{1}.png", CommonConfig.AvatarUrl, StringConvert.SHA1(avatarKey));
    }

    public string GetPlatformAvatarPath(string platformKey, string platformId)
    {
        // Platform avatars hash platformKey, platformId and the literal avatar suffix, giving a
        // name separate from the user-id based one.
        string avatarKey = string.Format("{0}{1}avatar", platformKey, platformId);
        return string.Format("{0}{1}.png", _avatarImagePath, StringConvert.SHA1(avatarKey));
    }

    public void UpdateAvatarImagePath(string userId, string platformKey, string platformId)
    {
        string platformPath = GetPlatformAvatarPath(platformKey, platformId);
        string userPath = GetUserAvatarPath(userId);
        // Only an existing cached third-party avatar is renamed to the user's avatar name; with
        // none present nothing changes.
        if (!File.Exists(platformPath))
        {
            Common.Log("本地没有第3方头像 path " + platformPath);
            return;
        }
        try
        {
            // File.Move fails if the user path already exists. That and other IO errors are caught
            // and logged, leaving the platform file in place.
            File.Move(platformPath, userPath);
        }
        catch (Exception e)
        {
            Common.Log("修改头像路径失败 error " + ObjectConvert.toString(e));
        }
    }
    
    public void SaveAvatarImagePath(byte[] data, string savePath)
    {
        try
        {
            // Writes to the caller's full path, replacing any existing file; errors are only
            // logged.
            File.WriteAllBytes(savePath, data);
        }
        catch (Exception e)
        {
            Common.Log("保存头像文件失败 error " + ObjectConvert.toString(e));
        }
    }

    public bool CheckUserAvatarExists(string userId)
    {
        string path = GetUserAvatarPath(userId);
        Common.Log("检查本地是否存在头像 path" + path);
        return File.Exists(path);
    }

    public bool CheckPlatformAvatarExists(string platformKey, string platformId)
    {
        string path = GetPlatformAvatarPath(platformKey, platformId);
        Common.Log("检查本地是否存在社交平台头像 path" + path);
        return File.Exists(path);
    }


    #endregion

    #region FGUI UI

    #region 提示信息
    /// <summary>
    /// Maximum label width, in GRoot units, before notice text wraps.
    /// </summary>
    private static float NotificationInfoW = 1238;

    /// <summary>
    /// Notices queued with merge=true, flushed together by UpdateFGUI.
    /// </summary>
    List<NoticeStruct> _showNoticeStructs = new List<NoticeStruct>();

    float _currentDelay = 0;

    private void UpdateFGUI()
    {
        if (_showNoticeStructs.Count == 0)
        {
            return;
        }
        // Delay only accumulates while the queue is non-empty. A batch therefore shows about 0.1 s
        // after notices start arriving, and any merges within that window join it.
        _currentDelay += Time.deltaTime;
        if (_currentDelay < 0.1f)
        {
            return;
        }
        _currentDelay = 0;
        string text = string.Empty;
        Vector2 pos = Vector2.zero;
        // Texts are joined with newlines, with no trailing newline. pos is read only from entries
        // before the last, so it ends as the next-to-last notice's position. Queueing A, B and C
        // shows them on three lines at B's position, and a single queued notice is centred.
        for (int i = 0; i < _showNoticeStructs.Count; i++)
        {
            NoticeStruct notice = _showNoticeStructs[i];
            text += notice.text;
            if (i == _showNoticeStructs.Count - 1)
            {
                break;
            }
            text += System.Environment.NewLine;
            pos = notice.pos;
        }
        playNoticeInformationNode(text, pos);
        // Cleared after showing, so each notice appears once.
        _showNoticeStructs.Clear();
    }

    public void adapterIPhoneX()
    {
    }

    public void ModifiedLabelFontSize(FairyGUI.GTextField label, int size)
    {
        // The format is read, changed and assigned back, so the label applies the new size through
        // the textFormat setter.
        TextFormat fmt = label.textFormat;
        fmt.size = size;
        label.textFormat = fmt;
    }

    #endregion


    #region 退出问题
    private bool _closingOnEscape = false;
    private void CheckQuit()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While a window close started by Escape is still running, further presses are
            // ignored. _closingOnEscape is cleared when that window leaves the stage.
            if (_closingOnEscape)
            {
                return;
            }
            Common.Log("退出按钮");

            // Escape is also ignored while the network spinner is visible or before the common
            // package has loaded, so no window or alert opens in those states.
            if (_loadingNode != null && _loadingNode.visible)
            {
                return;
            }
            if (!SingletonData<SettingManager>.Instance.hasCommonPackageLoaded)
            {
                return;
            }
            IPopupWindow window = SingletonData<PopupManager>.Instance.GetTopWindow();
            if (window != null)
            {
                // A top window that returns false from CanQuit swallows the key and nothing else
                // happens.
                if (window.CanQuit())
                {
                    _closingOnEscape = true;
                    window.CloseWindowDoEvent(new OnRemovedFromStageEvent(() =>
                    {
                        _closingOnEscape = false;
                    }));
                }
            }
            else {
                // With no popup open, Escape asks for confirmation; confirming runs
                // quitApplication.
                SimpleAlertWindow alertWindow = new SimpleAlertWindow(string.Empty, Common.LocalizedStringForKey("Do you really want to exit the game?"), quitApplication, null);
                SingletonData<PopupManager>.Instance.ShowWindow(alertWindow);
            }
        }
    }
    #endregion

    public void showNoticeInformationNodeByErrorCode(ServerErrorCode errorCode, bool merge = false)
    {
        // DefaultError shows nothing. Other codes map to a localisation key built from their
        // integer value: a code whose value is 5 looks up ServerErrorKey5, shown centred.
        if (errorCode == ServerErrorCode.DefaultError)
            return;
        string title = string.Format("ServerErrorKey{0}", ObjectConvert.toInt(errorCode, 0));
        this.showNoticeInformationNodeByString(Common.LocalizedStringForKey(title), new Vector2(), merge);
    }

    public void showNoticeInformationNodeByString(string title,Vector2 pos = new Vector2(), bool merge = false)
    {
        // merge=true only queues the text for UpdateFGUI's next flush; otherwise the toast is
        // shown immediately.
        if (merge)
        {
            NoticeStruct notice = new NoticeStruct();
            notice.text = title;
            notice.pos = pos;
            _showNoticeStructs.Add(notice);
        }
        else
        {
            playNoticeInformationNode(title, pos);
        }
    }

    public void playNoticeInformationNode(string title,Vector2 pos = new Vector2())
    {
        EducationUI.NoticeInformationNode node = EducationUI.NoticeInformationNode.CreateInstance();
        GRoot.inst.AddChild(node);
        // A zero pos means centre. Any other pos is a fraction of the GRoot size, so (0.5, 0.2) on
        // a 1080x1920 root places the node at (540, 384).
        if (pos == new Vector2())
        {
            node.Center();
        }
        else
        {
            node.xy = new Vector2(GRoot.inst.width * pos.x, GRoot.inst.height * pos.y);
        }
        // The label is measured first with free sizing. Only when it is wider than
        // NotificationInfoW is it fixed to that width with height auto-size. The text is then
        // reassigned so it lays out again with wrapping.
        node.infoNode.titleLabel.autoSize = FairyGUI.AutoSizeType.Both;
        node.infoNode.titleLabel.text = title;
        node.playAni.invalidateBatchingEveryFrame = true;
        node.touchable = false;
        Common.ChangeGraphicsLayer(node.displayObject, "30");
        if (node.infoNode.actualWidth > NotificationInfoW)
        {
            node.infoNode.titleLabel.autoSize = FairyGUI.AutoSizeType.Height;
            node.infoNode.titleLabel.width = NotificationInfoW;
            node.infoNode.titleLabel.text = title;
        }
        // Sized to the info node after any wrapping.
        node.SetSize(node.infoNode.actualWidth,node.infoNode.actualHeight);
        // When the animation finishes the node removes and disposes itself, so callers keep no
        // reference to it.
        node.playAni.Play(() =>
        {
            if(node.parent.displayObject != null&& node.displayObject!=null)
                GRoot.inst.RemoveChild(node, true);
        });
    }

    /// <summary>
    /// Builds the node the same way as playNoticeInformationNode, but always centred and never
    /// merged. onComplete runs after removal, once the animation ends.
    /// </summary>
    public void showNoticeInformationNodeByStringByEvent(string title, FairyGUI.PlayCompleteCallback onComplete)
    {
        EducationUI.NoticeInformationNode node = EducationUI.NoticeInformationNode.CreateInstance();
        GRoot.inst.AddChild(node);
        node.Center();
        node.infoNode.titleLabel.autoSize = FairyGUI.AutoSizeType.Both;
        node.infoNode.titleLabel.text = title;
        node.playAni.invalidateBatchingEveryFrame = true;
        node.touchable = false;
        Common.ChangeGraphicsLayer(node.displayObject, "30");
        if (node.infoNode.actualWidth > NotificationInfoW)
        {
            node.infoNode.titleLabel.autoSize = FairyGUI.AutoSizeType.Height;
            node.infoNode.titleLabel.width = NotificationInfoW;
            node.infoNode.titleLabel.text = title;
        }
        node.SetSize(node.infoNode.actualWidth, node.infoNode.actualHeight);
        node.playAni.Play(() =>
        {
            if (node.parent.displayObject != null && node.displayObject != null)
                GRoot.inst.RemoveChild(node, true);
            onComplete();
        });
    }

    #endregion

    #region 操作引导
    public GuideNodeLayer GuideLayer
    {
        get
        {
            return _guideLayer;
        }
    }

    public bool DontTriggerGuide
    {
        get
        {
            // True for every controlType except All. Guide therefore blocks guide triggering
            // while, per DontTriggerAnimation, still allowing animations.
            return controlType != GlobalControlType.All;
        }
    }

    //animation无法触发操作
    public bool DontTriggerAnimation
    {
        get
        {
            // Only All and Guide let animations trigger.
            return controlType != GlobalControlType.All && controlType != GlobalControlType.Guide;
        }
    }

    private GuideNodeLayer _guideLayer;
    public GlobalControlType controlType = GlobalControlType.All;

    public void CreateGuideLayerNode()
    {
        // Created once and reused, sized from GRootWH. It is hidden on every call, including right
        // after creation, so showing it is left to other code.
        if (HadGuideLayer() == false)
        {
            _guideLayer = GuideNodeLayer.CreateInstance();
            GRoot.inst.AddChild(_guideLayer);
            _guideLayer.sortingOrder = ScreenParams.GuideLayerSortingOrder;
            _guideLayer.size = Instance.GRootWH;
            Common.ChangeGraphicsLayer(_guideLayer.displayObject, "21");
        }
        HiddenGuideLayerNode();
    }

    public void HiddenGuideLayerNode()
    {
        if (HadGuideLayer())
        {
            _guideLayer.visible = false;
        }
    }

    public void RemoveGuideLayerNode()
    {
        // Disposes the layer and clears the field, so the next CreateGuideLayerNode builds a new
        // one.
        if (HadGuideLayer())
        {
            GRoot.inst.RemoveChild(_guideLayer, true);
            _guideLayer = null;
        }
    }

    public bool HadGuideLayer()
    {
        return _guideLayer != null;
    }

    public void HideGesture()
    {
        // Unlike the other guide methods this has no null check; call it only after
        // CreateGuideLayerNode.
        _guideLayer.guideGesture.HadEffect = false;
        _guideLayer.guideGesture.HadGestures = false;
    }

    public void SetTouchStatus(GuideNodeLayerTouchStatus status)
    {
        if (_guideLayer == null)
        {
            return;
        }
        _guideLayer.TouchStatus = status;
    }
    #endregion


    #region 各种动画特效
    private LocusAnimationNode _locusNode;

    public const int locusAnimationOrder = 100000;

    public void UpdateGuideStatus()
    {
        // Runs every frame through Update.
        DataHandler<GuideDataHandler>.Instance.UpdateGuideStepStatus();
    }

    public Dictionary<string, float> ShopWindowFoodPosYDic = new Dictionary<string, float>();

    public void UpdateShopPosY(string eventName, float posy)
    {
        // Keyed by event name; a later value for the same name replaces the earlier one.
        ShopWindowFoodPosYDic[eventName] = posy;
    }

    public void CreateLocusAnimationNode()
    {
        if (_locusNode == null)
        {
            _locusNode = UIPackage.CreateObject("CommonUI", "LocusAnimationNode") as LocusAnimationNode;
            GRoot.inst.AddChild(_locusNode);
            _locusNode.sortingOrder = locusAnimationOrder;
            // On notched screens (isBang) the node is shortened by the top and bottom insets and
            // shifted down by the top one; otherwise it covers the full screen.
            if (Instance.isBang)
            {
                _locusNode.SetSize(GRoot.inst.width, GRoot.inst.height - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
                _locusNode.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
            }
            else
            {
                _locusNode.MakeFullScreen();
            }
            _locusNode.visible = true;
        }
    }

    public ObjectLocusNode SetLocusAnimation(Vector2 startPos, Vector2 endPos, ObjectConfig objectData, bool pivotAsAnchor, bool random, float scale = 1.0f, string locusName = null)
    {
        // Assumes CreateLocusAnimationNode has run, since there is no null check here. The object
        // node is created at startPos and then wrapped in a locus node running from startPos to
        // endPos.
        ObjectNode objNode = _locusNode.CreateObjectNode(startPos, objectData, pivotAsAnchor, scale);
        return _locusNode.CreateObjectLocusNode(objNode, startPos, endPos, random, locusName);
    }

    public void CollectObjectAnimation(ObjectKeyCount product, Vector2 startPos, Vector2 size, bool isAdd = true, float scale = 1.0f, bool changePivot = true)
    {
        if (_locusNode == null)
        {
            return;
        }
        // Switches status to stay before adding nodes; RemoveGetItemAni switches it to remove.
        _locusNode.status.selectedPage = "stay";
        _locusNode.CreateIncomeCountNode(product, 0, startPos, isAdd, scale, 0);
        _locusNode.CreateEffectPoolNode(startPos, size, scale, changePivot);
    }

    public void CollectObjectsAnimation(List<ObjectKeyCount> products, Vector2 startPos, Vector2 size, bool isAdd = true, float scale = 1.0f, int mantoId = 0)
    {
        if (_locusNode == null)
        {
            return;
        }
        _locusNode.status.selectedPage = "stay";
        // The status page is set to stay even when the list is empty and nothing else is created.
        if (products.Count == 0)
        {
            return;
        }
        int i = 0;
        foreach (ObjectKeyCount item in products)
        {
            // Each item is passed its index in the list, and one shared effect pool node follows
            // them all.
            _locusNode.CreateIncomeCountNode(item, i, startPos, isAdd, scale, mantoId);
            i++;
        }
        _locusNode.CreateEffectPoolNode(startPos, size, scale, true);
    }

    public void RemoveGetItemAni()
    {
        if (_locusNode == null)
        {
            return;
        }
        _locusNode.status.selectedPage = "remove";
    }

    #endregion

    #region 菊花loading动画

    /// <summary>
    /// Sorting orders stack the overlays: locus 100000, network spinner 100001, maintenance 100002.
    /// </summary>
    public const int networkLoadingOrder = 100001;

    public const int maintenanceOrder = 100002;

    private NetworkLoadingUI.NetworkLoadingNode _loadingNode;

    private int _showLoadingCount = 0;

    public void CreateNetworkLoadingNode()
    {
        if (_loadingNode == null)
        {
            _loadingNode = UIPackage.CreateObject("NetworkLoadingUI", "NetworkLoadingNode") as NetworkLoadingUI.NetworkLoadingNode;
            GRoot.inst.AddChild(_loadingNode);
            _loadingNode.sortingOrder = networkLoadingOrder;
            // Starts hidden; NetworkLoadingHandler sets show once messages arrive.
            UpdateLoadingNodeView();
            _loadingNode.visible = false;
        }
    }

    public void UpdateLoadingNodeView()
    {
        if (_loadingNode != null)
        {
            Vector2 wh = Instance.GRootWH;
            if (Instance.isBang)
            {
                _loadingNode.SetSize(wh.x, wh.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight);
                _loadingNode.xy = new Vector2(0, ScreenParams.IphoneXTopHeight);
            }
            else
            {
                _loadingNode.size = wh;
            }
        }
    }

    private void NetworkLoadingHandler(NotificationMessage msg)
    {
        // A truthy UserInfo counts one more request and anything else one fewer; the spinner shows
        // while the count is above zero. Two shows and one hide leave 1, so it stays shown. The
        // count is kept even before the node exists, but the node only reflects it on the next
        // message.
        if (ObjectConvert.toBool(msg.UserInfo))
        {
            _showLoadingCount++;
        }
        else
        {
            _showLoadingCount--;
        }
        if (_loadingNode == null)
        {
            return;
        }
        _loadingNode.show = _showLoadingCount > 0;
    }

    #endregion

    #region get StterInfo
    #region 定时器、每秒触发相关
    /// <summary>
    /// Maps each timer object to the data handler that must be saved when it changes; adding the
    /// same object again replaces its handler.
    /// </summary>
    Dictionary<IUpdateTimeObject, IDataHandler> _updateTimeObjects = new Dictionary<IUpdateTimeObject, IDataHandler>();
    /// <summary>
    /// Scratch list reused on every 1 s tick to collect distinct handlers.
    /// </summary>
    List<IDataHandler> _updateTimeDataHandlers = new List<IDataHandler>();
    float _currentDelay1 = 0.0f;
    float _delay1 = 1.0f;
    float _currentDelay5 = 0.0f;
    float _delay5 = 5.0f;

    public void addUpdateTime(IUpdateTimeObject o, IDataHandler dataHandler)
    {
        _updateTimeObjects[o] = dataHandler;
    }
    public void removeUpdateTime(IUpdateTimeObject o)
    {
        if (_updateTimeObjects.ContainsKey(o))
        {
            _updateTimeObjects.Remove(o);
        }
    }

    public void UpdateBySecond()
    {
        // Both timers advance by the same frame deltaTime.
        float deltaTime = Time.deltaTime;
        updateBy1s(deltaTime);
        updateBy5s(deltaTime);
    }

    public void updateBy1s(float dt)
    {
        _currentDelay1 += dt;
        if (_currentDelay1 < _delay1)
        {
            return;
        }
        // The counter resets to zero instead of subtracting one second, so overshoot is dropped:
        // after reaching 1.02 s, the next tick needs another full second.
        _currentDelay1 = 0.0f;
        _updateTimeDataHandlers.Clear();
        int now = NTPManger.Instance.time;
        // Objects are enumerated straight from the dictionary, so updateByNtpTime must not call
        // addUpdateTime or removeUpdateTime, or the enumerator throws.
        var enumerator = _updateTimeObjects.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Key.updateByNtpTime(now))
            {
                // Handlers are de-duplicated: three changed objects sharing one handler lead to a
                // single SaveCacheData call.
                if (!_updateTimeDataHandlers.Contains(enumerator.Current.Value))
                {
                    _updateTimeDataHandlers.Add(enumerator.Current.Value);
                }
            }
        }
        if (_updateTimeDataHandlers.Count > 0)
        {
            foreach (IDataHandler handler in _updateTimeDataHandlers)
            {
                handler.SaveCacheData();
            }
        }
    }

    public void updateBy5s(float dt)
    {
        _currentDelay5 += dt;
        if (_currentDelay5 < _delay5)
        {
            return;
        }
        _currentDelay5 = 0.0f;
        // EducationNode is used only when its instance exists. ntpUpdate receives the fixed 5 s
        // period, not the measured elapsed time.
        EducationUI.EducationNode.Instance?.ntpUpdateNetworkStatus();
        EducationUI.EducationNode.Instance?.ntpUpdate(_delay5);
    }
    #endregion
    #endregion
}



public class AbTestValue
{
    /// <summary>
    /// a is the variant set by initialize; b is the value that makes AbTestConfig.isB true.
    /// </summary>
    public const string a = "easy",b = "difficult";
}

public class AbTestConfig
{
    public string value;

    public bool isB
    {
        get {
            // True only when value equals b exactly; null or a gives false.
            return value == AbTestValue.b;
        }
    }

    public void initialize()
    {
        // Sets the a variant, so isB is false right after startAbtest.
        value = AbTestValue.a;
    }
}
