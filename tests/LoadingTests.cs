/*
 * Checks how the Loading scene starts up, the Global object that lives across scenes, and the
 * popup manager's start-popup queue and back-key handling. The constructor registers the scenes,
 * and frames are stepped through the engine host. Popups are reached through the lazily created
 * PopupManager singleton, and NetworkLoading notifications are posted through the default
 * notification center. Nested classes at the end supply a window that refuses to close, a ticker
 * that counts its ticks and a data handler that counts its saves.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EducationUI;
using FairyGUI;
using GameLib.NotificationCenter;
using GuideUI;
using LoadingUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Issue 6: the Loading scene, the Global hub and the popups' manager.</summary>
public class LoadingTests : GameTest
{
    public LoadingTests()
    {
        Program.RegisterScenes();
    }

    /// <summary>
    /// The manager is created lazily for each test, because the base class clears SingletonData
    /// instances before every test.
    /// </summary>
    static PopupManager Popups => SingletonData<PopupManager>.Instance;

    /// <summary>
    /// Posts the NetworkLoading notification with the flag as its payload. The spinner test below
    /// shows how the spinner reacts to these posts.
    /// </summary>
    static void PostNetworkLoading(bool on) => NotificationCenter.Default.Post("NetworkLoading", null, on);

    [Fact]
    public void LoadingControllerSetsUpTheRunAndShowsTheLoadingWindow()
    {
        // Each setting here is given a value that the Loading controller is expected to overwrite,
        // so the checks after loading prove its set-up ran. The leftover start popup shows whether
        // loading clears the queue.
        Input.multiTouchEnabled = true;
        Application.targetFrameRate = -1;
        UIConfig.touchScrollSensitivity = 20;
        UIConfig.defaultFont = "";
        FontManager.UnregisterFont(FontManager.GetFont(SettingManager.DefaultFontName));
        Popups.AddStartOption(new SimpleAlertWindow("", "left over", null, null));

        // No frame is stepped here, so the checks below see only what loading the scene did.
        EngineHost.LoadSceneNow(1);

        Assert.False(Input.multiTouchEnabled);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(new Color(0, 0, 0, 1), UIConfig.modalLayerColor);
        Assert.Equal(80, UIConfig.touchScrollSensitivity);
        Assert.Equal(0, UIConfig.touchDragSensitivity);
        Assert.Equal(SettingManager.DefaultFontName, UIConfig.defaultFont);
        Assert.Equal("res/Fonts/Alibaba-PuHuiTi-Bold", FontManager.GetFont(SettingManager.DefaultFontName).name);
        Assert.True(LGSDKManager.Instance != null);
        var window = Assert.IsType<LoadingWindow>(GRoot.inst.GetChildAt(0));
        Assert.IsType<LoadingNode>(window.contentPane);
        // Forcing the start popups to show leaves no window, which means the popup queued above
        // was dropped during loading.
        Popups.TriggerPopupOption(true);
        Assert.Null(Popups.GetTopWindow());
    }

    [Fact]
    public void LoadingWindowLoadsTheGameThenClosesInTheEducationScene()
    {
        EngineHost.LoadSceneNow(1);
        // One frame is enough to load the data and switch to build index 2, while the Loading
        // window is still on the root.
        Frames(1);

        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotEmpty(ConfigHandler<ModuleManager>.Instance.moduleDatas);
        Assert.False(string.IsNullOrEmpty(DataHandler<UserBaseDataHandler>.Instance.dataRoot.userId));
        Assert.True(SingletonData<SettingManager>.Instance.firstLogin);
        Assert.True(SingletonData<SettingManager>.Instance.hasCommonPackageLoaded);
        Assert.All(SettingManager.CommonPackages, p => Assert.NotNull(UIPackage.GetByName(p)));
        Assert.IsType<EducationAdapterNode>(GRoot.inst.GetChildAt(0));
        Assert.NotNull(GRoot.inst.GetChildren().OfType<LoadingWindow>().SingleOrDefault());

        // One more frame closes the Loading window and unloads its package, and the setting
        // manager then records Education as the current scene.
        Frames(1);
        Assert.Empty(GRoot.inst.GetChildren().OfType<LoadingWindow>());
        Assert.Null(UIPackage.GetByName(LoadingWindow.PackageName));
        Assert.Equal("Education", SingletonData<SettingManager>.Instance.currentSceneName);
    }

    [Fact]
    public void GlobalStartsWithTheDeviceTicksEverySecondAndClosesTheTopWindowOnBack()
    {
        Global global = Global.Instance;
        Assert.NotNull(global.gameObject.GetComponent<GlobalController>());
        // The time zone is the whole-hour part of the local base UTC offset, truncated by the
        // cast. For example, an offset of +5:30 gives 5.
        Assert.Equal((int)(TimeZoneInfo.Local.BaseUtcOffset.TotalHours), CommonConfig.TimeZone);
        Assert.True(Directory.Exists(Path.Combine(DataPath, "ImageCache")));
        Assert.Equal(GRoot.inst.size, global.GRootWH);
        Assert.False(BuglyAgent.Started);

        var energy = new Ticker();
        var stage = new Ticker();
        var handler = new SavingHandler();
        // The energy ticker is registered twice, and one handler is shared by two tickers. After
        // one second each ticker has ticked once, not twice, and the shared handler has saved
        // once.
        global.addUpdateTime(energy, new SavingHandler());
        global.addUpdateTime(energy, handler);
        global.addUpdateTime(stage, handler);
        // The FPS test shows a frame lasting about 16.6 ms, so 59 frames fall just short of one
        // second and no ticker has fired yet. The two further frames cross that second.
        Frames(59);
        Assert.True(BuglyAgent.Started);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, AppsFlyer.CustomerUserID);
        Assert.True(LGSDKManager.Instance != null);
        Assert.Equal(0, energy.ticks);
        Frames(2);
        Assert.Equal(1, energy.ticks);
        Assert.Equal(1, stage.ticks);
        Assert.Equal(1, handler.saves);

        SingletonData<SettingManager>.Instance.LoadCommonPackages();
        var alert = new SimpleAlertWindow("", "?", null, null);
        Popups.ShowWindow(alert);
        // The key press is picked up during the next frames, so two frames are stepped before
        // checking that the alert closed.
        Input.PressKey(KeyCode.Escape);
        Frames(2);
        Assert.False(alert.isShowing);
        Assert.Null(Popups.GetTopWindow());
        // Global is a single object, so asking for the instance again returns the same game
        // object.
        Assert.Same(global.gameObject, Global.Instance.gameObject);
    }

    [Fact]
    public void PauseRaisesOnPauseAndAResumeShowsTheStartPopups()
    {
        // Game data is loaded first, because the alive-time event checked below must carry the
        // user ID.
        ConfigHandler<ModuleManager>.Instance.LoadGameData();
        Frames(1);
        bool? paused = null;
        OnApplicationPauseDelegate onPause = p => paused = p;
        Global.OnPause += onPause;
        try
        {
            var option = new SimpleAlertWindow("", "welcome back", null, null);
            Popups.AddStartOption(option);
            // A resume with no pause before it does not show the start popups. Only a pause
            // followed by a resume shows them.
            EngineHost.SendApplicationPause(false);
            Assert.False(option.isShowing);

            EngineHost.SendApplicationPause(true);
            Assert.True(paused);
            EngineHost.SendApplicationPause(false);
            Assert.False(paused);
            Assert.Same(option, Popups.GetTopWindow());

            // Thirty frames pass before focus is lost, and the alive-time event reported then must
            // include the user ID.
            Frames(30);
            EngineHost.SendApplicationFocus(false);
            var alive = AppsFlyer.Events.Single(e => e.Key == "af_alive_time");
            Assert.Contains(DataHandler<UserBaseDataHandler>.Instance.dataRoot.userId, alive.Value.Values);
        }
        finally
        {
            // OnPause is static, so the handler is removed here even if an assert fails.
            Global.OnPause -= onPause;
        }
    }

    [Fact]
    public void GuideLayerAndNetworkSpinnerFollowTheirCounters()
    {
        SingletonData<SettingManager>.Instance.LoadCommonPackages();
        Global global = Global.Instance;
        // The guide layer starts hidden, covers the whole root and uses the guide-layer sorting
        // order.
        global.CreateGuideLayerNode();
        GuideNodeLayer guide = global.GuideLayer;
        Assert.Same(GRoot.inst, guide.parent);
        Assert.False(guide.visible);
        Assert.Equal(global.GRootWH, guide.size);
        Assert.Equal(ScreenParams.GuideLayerSortingOrder, guide.sortingOrder);
        global.HideGesture();
        Assert.False(guide.guideGesture.gesture.visible);

        // This post comes before the spinner exists, and the new spinner still starts hidden. It
        // becomes visible on the next on-post and is hidden again after two off-posts.
        PostNetworkLoading(true);
        global.CreateNetworkLoadingNode();
        var spinner = GRoot.inst.GetChildren().OfType<NetworkLoadingUI.NetworkLoadingNode>().Single();
        Assert.False(spinner.show);
        Assert.Equal(global.GRootWH, spinner.size);
        PostNetworkLoading(true);
        Assert.True(spinner.visible);
        PostNetworkLoading(false);
        PostNetworkLoading(false);
        Assert.False(spinner.visible);
        // This post is left on so that the back-key check below runs while the spinner is showing.
        PostNetworkLoading(true);

        // The back key waits while the spinner turns.
        var alert = new SimpleAlertWindow("", "?", null, null);
        Popups.ShowWindow(alert);
        Input.PressKey(KeyCode.Escape);
        Frames(2);
        Assert.True(alert.isShowing);

        // A notch screen keeps the spinner clear of the top and bottom bars.
        global.isBang = true;
        // On a notch screen the spinner starts below the top bar, and its height is the root
        // height minus both bar heights.
        global.UpdateLoadingNodeView();
        Assert.Equal(new Vector2(0, ScreenParams.IphoneXTopHeight), spinner.xy);
        Assert.Equal(global.GRootWH.y - ScreenParams.IphoneXTopHeight - ScreenParams.IphoneXBottomHeight, spinner.height);
    }

    [Fact]
    public void StartPopupsWaitForOpenPopupsAndTheBackKeyRespectsCanQuit()
    {
        SingletonData<SettingManager>.Instance.LoadCommonPackages();
        Global global = Global.Instance;
        var kept = new KeptWindow();
        var option = new SimpleAlertWindow("", "start", null, null);
        Popups.AddStartOption(option);
        Popups.ShowWindow(kept);
        // Start popups wait while another popup is open, so the option is not shown yet. Passing
        // true below forces it to show.
        Popups.TriggerPopupOption();
        Assert.False(option.isShowing);

        // A window that refuses CanQuit swallows the back key.
        Input.PressKey(KeyCode.Escape);
        // KeptWindow returns false from CanQuit, so the back key leaves it on top.
        Frames(2);
        Assert.Same(kept, Popups.GetTopWindow());

        Popups.TriggerPopupOption(true);
        Assert.Same(option, Popups.GetTopWindow());
        Popups.HideAllWindow();
        Assert.Null(Popups.GetTopWindow());

        // With no popup open the back key asks before quitting; cancel just closes the question.
        Input.PressKey(KeyCode.Escape);
        Frames(2);
        var ask = Assert.IsType<SimpleAlertWindow>(Popups.GetTopWindow());
        Assert.True(HostInput.Click(ask.contentPane.GetChild("cancelButton")));
        Assert.Null(Popups.GetTopWindow());
    }

    /// <summary>
    /// A popup whose CanQuit always refuses. OnInit gives it a bare content pane named Kept.
    /// </summary>
    sealed class KeptWindow : PopupWindow
    {
        protected override void OnInit() => contentPane = new GComponent { name = "Kept" };

        public override bool CanQuit() => false;
    }

    /// <summary>
    /// Counts calls to updateByNtpTime and always reports success.
    /// </summary>
    sealed class Ticker : IUpdateTimeObject
    {
        public int ticks;

        public bool updateByNtpTime(int ntpTime)
        {
            ticks++;
            return true;
        }
    }

    /// <summary>
    /// Counts SaveCacheData calls, and every other handler member does nothing.
    /// </summary>
    sealed class SavingHandler : IDataHandler
    {
        public int saves;

        public void SaveCacheData() => saves++;
        public void ReloadUserData() { }
        public void ChangeLanguage() { }
        public void ClearGameDataByPrefix() { }
        public void ReloadConfigByPrefix() { }
        public void ReloadUserDataByPrefix() { }
        public void SetUserDataTable(string str = "") { }
    }
}
