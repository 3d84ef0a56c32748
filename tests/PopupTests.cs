/*
 * Drives each popup the way a player would, mostly from the Education screen entered through
 * EducationTests.Enter. It covers settings, the developer test list, rating, energy from a
 * rewarded ad, the transition used on reload, toasts, the FPS overlay and the feedback mail.
 * Clicks go through HostInput. Results are read back from the popup manager's top window, the UI
 * root's children, the playing audio, and the records kept by the SDK, URL, haptic and Android
 * hosts. Some tests turn on static config flags, and Dispose puts them back before the base class
 * checks for exceptions and clears the world.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ClockStone;
using EducationUI;
using EnergyAddUI;
using FairyGUI;
using RateUI;
using SettingUI;
using TestUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The popups (issue 8): settings, developer test, rate, energy, transition; toasts, FPS, feedback mail.</summary>
public class PopupTests : GameTest
{
    static PopupManager Popups => SingletonData<PopupManager>.Instance;

    static bool Playing(string audioID) => AudioController.GetPlayingAudioObjects().Any(o => o.audioID == audioID);

    /// <summary>
    /// Returns the most recently added root child of that type, or null if none is on the root.
    /// </summary>
    static T OnRoot<T>() where T : GObject => GRoot.inst.GetChildren().OfType<T>().LastOrDefault();

    public override void Dispose()
    {
        // Restart does not touch these static flags, so they are cleared here before the base
        // Dispose runs.
        CommonConfig.supportTestTool = false;
        CommonConfig.canShowFPS = false;
        base.Dispose();
    }

    /// <summary>
    /// The flag must be on before entering, because the button's visibility is checked as soon as
    /// the screen is up. The click leaves the test window on top.
    /// </summary>
    static EducationNode EnterWithTestTool()
    {
        CommonConfig.supportTestTool = true;
        EducationNode node = EducationTests.Enter();
        Assert.True(node.testButton.visible);
        Assert.True(HostInput.Click(node.testButton));
        return node;
    }

    [Fact]
    public void SettingsSwitchLanguageTurnMusicOffRestoreNothingAndClose()
    {
        EducationNode node = EducationTests.Enter();
        Assert.True(HostInput.Click(node.settingBtn));
        var window = Assert.IsType<SettingWindow>(Popups.GetTopWindow());
        GComponent pane = window.contentPane;
        var box = Assert.IsType<LanguageComboBoxNode>(pane.GetChild("languageBox"));
        var music = Assert.IsType<MusicComboBoxButton>(pane.GetChild("musicButton"));
        // The screen starts in Simplified Chinese, and picking en in the dropdown relabels the
        // open window in place.
        Assert.Equal("设置", pane.GetChild("titleLabel").text);
        Assert.Equal("简体中文", box.text);

        Assert.True(HostInput.Click(box));
        var dropdown = OnRoot<LanguageComboBoxNodePopup>();
        // The dropdown lists zh then en, with only the current language selected.
        Assert.Equal(new[] { "zh", "en" }, dropdown.list.GetChildren().Select(c => c.name));
        Assert.Equal(new[] { true, false }, dropdown.list.GetChildren().Select(c => c.asButton.selected));
        Assert.True(HostInput.Click(dropdown.list.GetChildAt(1)));
        Assert.Equal("en", Common.GetCurrentLanguage());
        Assert.Equal("Settings", pane.GetChild("titleLabel").text);
        Assert.Equal("English", box.text);
        Assert.Equal("Music On", music.titleLabel.text);

        Assert.True(Playing("EducationBGM"));
        // Turning music off stores the switch setting and stops the background track, and turning
        // it on again restarts the track.
        Assert.True(HostInput.Click(music));
        Assert.False(SoundManager.getMusicSwitchSetting());
        Assert.False(Playing("EducationBGM"));
        Assert.Equal("Music Off", music.titleLabel.text);
        Assert.True(HostInput.Click(music));
        Assert.True(Playing("EducationBGM"));

        // Restore first asks the SDK whether payment is supported. With no support, a failure
        // toast shows and ads stay on.
        Assert.True(HostInput.Click(pane.GetChild("restoreButton")));
        Frames(2);
        Assert.Contains("QueryPaySupport 1", LightGameSDKHost.Calls);
        Assert.Equal("Restore failed: payment is not supported", OnRoot<NoticeInformationNode>().infoNode.titleLabel.text);
        Assert.False(DataHandler<ShopDataHandler>.Instance.adsRemoved);

        Assert.True(HostInput.Click(pane.GetChild("closeButton")));
        Assert.False(window.isShowing);
        Assert.Null(Popups.GetTopWindow());
    }

    [Fact]
    public void TestPopupRowsRunTheirActions()
    {
        EducationNode node = EnterWithTestTool();
        var test = (TestNode)Assert.IsType<TestWindow>(Popups.GetTopWindow()).contentPane;
        GList list = test.adapterNode.list;
        Assert.Equal("Application version " + Application.version, test.adapterNode.versionLabel.text);
        // The list has 13 rows. Row 0 resets data, rows 1 and 2 each add 1e8 of one currency, row
        // 3 opens the energy popup, row 4 logs formatted numbers, row 5 opens the rate popup, and
        // rows 6 to 12 fire haptics.
        Assert.Equal(13, list.numChildren);
        Assert.Equal("添加金币100000000", ((TestCellNode)list.GetChildAt(1)).title);
        TestCellNode Row(int i) => (TestCellNode)list.GetChildAt(i);

        double gold = node.mainData.totalGold, gem = node.mainData.totalGem;
        Assert.True(HostInput.Click(Row(1)));
        Assert.True(HostInput.Click(Row(2)));
        Assert.Equal(gold + 1e8, node.mainData.totalGold);
        Assert.Equal(gem + 1e8, node.mainData.totalGem);

        Assert.True(HostInput.Click(Row(3)));
        Assert.IsType<EnergyAddWindow>(Popups.GetTopWindow()).Hide();
        TextWriter console = Console.Out;
        var log = new StringWriter();
        // Console output is captured to read what row 4 logs, and the finally restores the old
        // writer even if the click fails.
        Console.SetOut(log);
        try { Assert.True(HostInput.Click(Row(4))); }
        finally { Console.SetOut(console); }
        // The samples show the short form drops digits rather than rounding them: 999999999999
        // becomes 999B and 9999999999999 becomes 9.99T.
        Assert.Contains("number 1000=>1K", log.ToString());
        Assert.Contains("number 1000000=>1M", log.ToString());
        Assert.Contains("number 999999999999=>999B", log.ToString());
        Assert.Contains("number 9999999999999=>9.99T", log.ToString());

        TapticEngine.Triggered.Clear();
        // Rows 6 to 12 each fire one haptic, in the order listed.
        for (int i = 6; i < 13; i++) Assert.True(HostInput.Click(Row(i)));
        Assert.Equal(new[] { "Warning", "Error", "Success", "Light", "Medium", "Heavy", "SelectionChange" }, TapticEngine.Triggered);

        Assert.True(HostInput.Click(Row(5)));
        Assert.IsType<RateWindow>(Popups.GetTopWindow());
        // The rate popup's modal layer covers the test window, so its close button cannot be
        // clicked until that popup is hidden.
        Assert.False(HostInput.Click(test.adapterNode.closeButton));   // under the rate popup's modal layer
        ((PopupWindow)Popups.GetTopWindow()).Hide();
        Assert.True(HostInput.Click(test.adapterNode.closeButton));
        Assert.Null(Popups.GetTopWindow());
    }

    [Fact]
    public void RateStarsChooseARatingAndRateOpensTheReviewPage()
    {
        var window = new RateWindow();
        Popups.ShowWindow(window);
        RateAdapterNode rate = ((RateMainNode)window.contentPane).adapterNode;
        // Star 4 sets a rating of 4, switches the status page to 4 and selects stars 1 to 4 only.
        Assert.True(HostInput.Click(rate.mainNode.star4));
        Assert.Equal(4, window.rating);
        Assert.Equal("4", rate.mainNode.status.selectedPage);
        var stars = new[] { rate.mainNode.star1, rate.mainNode.star2, rate.mainNode.star3, rate.mainNode.star4, rate.mainNode.star5 };
        Assert.Equal(new[] { true, true, true, true, false }, stars.Select(s => s.selected));

        // The URL log is cleared so that only this test's opens count. Rating opens the review URL
        // once and closes the popup, while the full-screen close opens nothing.
        Application.OpenedURLs.Clear();
        Assert.True(HostInput.Click(rate.mainNode.rateBtn));
        Assert.Equal(new[] { CommonConfig.GetReviewUrl() }, Application.OpenedURLs);
        Assert.False(window.isShowing);

        var again = new RateWindow();
        Popups.ShowWindow(again);
        Assert.True(HostInput.Click(((RateMainNode)again.contentPane).adapterNode.fullScreenCloseButton));
        Assert.False(again.isShowing);
        Assert.Single(Application.OpenedURLs);
    }

    [Fact]
    public void EnergyPopupAddsEnergyOnlyForARewardedAdAndOnlySoManyTimesADay()
    {
        EducationNode node = EducationTests.Enter();
        var window = new EnergyAddWindow();
        Popups.ShowWindow(window);
        EnergyAddNode energy = ((EnergyAddMainNode)window.contentPane).adapterNode.mainNode;
        Assert.Equal("+5", energy.countLabel.text);
        Assert.Equal("观看广告获得5点体力（今日剩余3次）", energy.descLabel.text);
        Assert.Matches(@"^\d\d:\d\d:\d\d后刷新$", energy.timeLabel.text);
        int before = node.mainData.totalEnergy;

        // With no ad filled, the click gives no energy even after five frames.
        Assert.True(HostInput.Click(energy.adsBtn));   // no fill: no reward
        Frames(5);
        Assert.Equal(before, node.mainData.totalEnergy);

        // The host is told to fill and reward the next video, so this click grants 5 energy and
        // the remaining count drops from 3 to 2.
        LightGameSDKHost.FillNextRewardVideoAd();
        LightGameSDKHost.RewardNextShownAd();
        Assert.True(HostInput.Click(energy.adsBtn));
        Frames(5);
        Assert.Equal(before + 5, node.mainData.totalEnergy);
        Assert.Equal("观看广告获得5点体力（今日剩余2次）", energy.descLabel.text);

        // Two more uses reach the daily limit of 3. The button then reads as used up, and a
        // further click makes no SDK call and adds no energy.
        node.mainData.energyAddData.addAdsCount(2);
        Assert.Equal("今日次数已用完", energy.adsBtn.title);
        int calls = LightGameSDKHost.Calls.Count;
        Assert.True(HostInput.Click(energy.adsBtn));
        Frames(5);
        Assert.Equal(calls, LightGameSDKHost.Calls.Count);
        Assert.Equal(before + 5, node.mainData.totalEnergy);

        Assert.True(HostInput.Click(energy.closeButton));
        Assert.False(window.isShowing);
    }

    [Fact]
    public void ResetDataReloadsTheSceneUnderTheTransitionWindow()
    {
        EducationNode node = EnterWithTestTool();
        double gold = node.mainData.totalGold;
        // Gold is changed before the reset. Afterwards it matches the value read before the
        // change, so the 100 added is not kept.
        node.mainData.addGold(100);
        var test = (TestNode)((TestWindow)Popups.GetTopWindow()).contentPane;
        // Row 0 is the reset row, and clicking it shows the transition window at once.
        Assert.True(HostInput.Click(test.adapterNode.list.GetChildAt(0)));
        var transition = Assert.IsType<TransitionWindow>(Popups.GetTopWindow());
        Assert.True(transition.isShowing);
        Assert.IsType<TransitionUI.TransitionNode>(transition.contentPane);

        // Three frames are enough to reload the scene, build a new Education node and close the
        // transition.
        Frames(3);
        Assert.NotSame(node, EducationNode.Instance);
        Assert.Equal("Education", SceneManager.GetActiveScene().name);
        Assert.Equal(gold, EducationNode.Instance.mainData.totalGold);
        Assert.False(transition.isShowing);
        Assert.Null(Popups.GetTopWindow());
    }

    [Fact]
    public void BackKeyClosesAPopupButNotTheTransitionWhichStaysUntilEducationIsUp()
    {
        EducationNode node = EducationTests.Enter();
        Assert.True(HostInput.Click(node.settingBtn));
        Input.PressKey(KeyCode.Escape);
        Frames(2);
        Assert.Null(Popups.GetTopWindow());

        var transition = new TransitionWindow();
        Popups.ShowWindow(transition);
        // The transition ignores the back key and closes only when its close notification is
        // posted.
        Input.PressKey(KeyCode.Escape);
        Frames(2);
        Assert.True(transition.isShowing);
        GameLib.NotificationCenter.NotificationCenter.Default.Post(TransitionWindow.CloseNotification, null, null);
        Assert.False(transition.isShowing);

        // ReloadLoadingScene shows a transition and returns to Loading. The transition stays up
        // through Loading and closes once Education is up, four frames later.
        Popups.ReloadLoadingScene();
        transition = Assert.IsType<TransitionWindow>(Popups.GetTopWindow());
        Frames(1);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.True(transition.isShowing);
        Frames(4);
        Assert.Equal("Education", SceneManager.GetActiveScene().name);
        Assert.False(transition.isShowing);
    }

    [Fact]
    public void MusicOffAndTheLanguageAreKeptForTheNextStart()
    {
        EducationNode node = EducationTests.Enter();
        Assert.True(HostInput.Click(node.settingBtn));
        GComponent pane = ((SettingWindow)Popups.GetTopWindow()).contentPane;
        var box = (LanguageComboBoxNode)pane.GetChild("languageBox");
        Assert.True(HostInput.Click(box));
        Assert.True(HostInput.Click(OnRoot<LanguageComboBoxNodePopup>().list.GetChild("en")));
        Assert.True(HostInput.Click(pane.GetChild("musicButton")));

        // Restart keeps the data folder, so the language and the music switch set above are loaded
        // from what was saved.
        Restart();
        node = EducationTests.Enter();
        Assert.False(Playing("EducationBGM"));
        Assert.Equal("en", Common.GetCurrentLanguage());
        Assert.True(HostInput.Click(node.settingBtn));
        pane = ((SettingWindow)Popups.GetTopWindow()).contentPane;
        Assert.Equal("Music Off", ((MusicComboBoxButton)pane.GetChild("musicButton")).titleLabel.text);
        Assert.Equal("English", pane.GetChild("languageBox").text);
    }

    [Fact]
    public void ToastsPlayThenRemoveThemselvesAndMergedOnesShowAsOne()
    {
        EducationTests.Enter();
        // A single toast removes itself once it has played, and 95 frames is enough for it to be
        // gone.
        Global.Instance.playNoticeInformationNode("hello");
        NoticeInformationNode toast = OnRoot<NoticeInformationNode>();
        Assert.Equal("hello", toast.infoNode.titleLabel.text);
        Frames(95);
        Assert.Null(OnRoot<NoticeInformationNode>());

        // With the merge flag true the strings are held back. After 8 frames they show as one
        // toast, with the lines joined by the platform newline.
        Global.Instance.showNoticeInformationNodeByString("a", new Vector2(), true);
        Global.Instance.showNoticeInformationNodeByString("b", new Vector2(), true);
        Assert.Null(OnRoot<NoticeInformationNode>());
        Frames(8);
        Assert.Equal("a" + Environment.NewLine + "b", OnRoot<NoticeInformationNode>().infoNode.titleLabel.text);
        Assert.Single(GRoot.inst.GetChildren().OfType<NoticeInformationNode>());

        // DefaultError does not add a second toast, while ADS_NOT_PLAY shows the text for
        // ServerErrorKey2.
        Global.Instance.showNoticeInformationNodeByErrorCode(ServerErrorCode.DefaultError);
        Assert.Single(GRoot.inst.GetChildren().OfType<NoticeInformationNode>());
        Global.Instance.showNoticeInformationNodeByErrorCode(ServerErrorCode.ADS_NOT_PLAY);
        Assert.Equal(Common.LocalizedStringForKey("ServerErrorKey2"), OnRoot<NoticeInformationNode>().infoNode.titleLabel.text);
    }

    [Fact]
    public void FpsOverlayShowsTheSmoothedFrameTime()
    {
        // Turning the flag on gives Global an FPS display. After 60 frames it draws one label with
        // the smoothed frame time and the frame rate.
        CommonConfig.canShowFPS = true;
        Assert.NotNull(Global.Instance.gameObject.GetComponent<FPSDisplay>());
        Frames(60);
        Assert.Equal("16.6 ms (60 fps)", GUI.DrawnLabels.Single().text);
    }

    [Fact]
    public void FeedbackMailGoesOutAsAnAndroidMailIntent()
    {
        // The mail goes out as a SENDTO intent to a mailto address. Its subject names the app in
        // the current language, and its body ends with the version, device model and system.
        Feedback.mailFeedback(CommonConfig.SupportEmail);
        AndroidIntent intent = Assert.Single(AndroidDevice.StartedActivities);
        Assert.Equal("android.intent.action.SENDTO", intent.Action);
        Assert.Equal("mailto:" + CommonConfig.SupportEmail, intent.Data);
        Assert.Equal(string.Format(Common.LocalizedStringForKey("{0} feedback"), Common.LocalizedStringForKey("AppName")), intent.Extras["android.intent.extra.SUBJECT"]);
        string body = string.Format(Common.LocalizedStringForKey("version:{0}, device:{1}, system:{2}"), Application.version, SystemInfo.deviceModel, SystemInfo.operatingSystem);
        Assert.EndsWith(body, (string)intent.Extras["android.intent.extra.TEXT"]);
    }
}
