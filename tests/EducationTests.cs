/*
 * Drives the game from the Loading scene into the Education scene and checks what the player sees
 * there and what leaving it tears down. Enter registers the scenes and loads build index 1. It
 * then lets the caller act before any frame runs, steps five frames and requires the active scene
 * to be Education. The popup tests reuse Enter. Both facts depend on the base class clearing the
 * world and the singletons first, because popups, audio and the UI root are shared static state.
 */
using System;
using System.Linq;
using ClockStone;
using EducationUI;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Scene 2 as the player reaches it: the education screen, its start-up and its teardown.</summary>
public class EducationTests : GameTest
{
    /// <summary>Registers the scenes as the player does, starts at "Loading" (which loads the data) and
    /// runs until the education screen is up; beforeEducation runs once "Loading" has started.</summary>
    internal static EducationNode Enter(Action beforeEducation = null)
    {
        Program.RegisterScenes();
        // Build index 1 is Loading. The callback runs right after it, before any frame is stepped,
        // so anything it queues, such as a start popup, is already in place when Loading hands
        // over.
        EngineHost.LoadSceneNow(1);
        beforeEducation?.Invoke();
        // Five frames is the time this test allows the Loading window to load the data and switch
        // scenes. The scene-name check fails if it takes longer.
        Frames(5);
        Assert.Equal("Education", SceneManager.GetActiveScene().name);
        return EducationNode.Instance;
    }

    /// <summary>
    /// True while any playing audio object carries the given ID. The tests use it to see background
    /// music start and stop.
    /// </summary>
    static bool Playing(string audioID) => AudioController.GetPlayingAudioObjects().Any(o => o.audioID == audioID);

    [Fact]
    public void EducationScreenListsTheStagesWithItsButtonsPopupsAndMusic()
    {
        var startPopup = new SimpleAlertWindow("", "welcome", null, null);
        // The popup is queued as a start option during Loading, so it is expected to be the top
        // window once Education is up.
        EducationNode node = Enter(() => SingletonData<PopupManager>.Instance.AddStartOption(startPopup));

        var adapter = Assert.IsType<EducationAdapterNode>(GRoot.inst.GetChildAt(0));
        Assert.Same(node, adapter.adapterNode.mainNode);
        Assert.Equal(GRoot.inst.size, adapter.size);
        // On a notch screen the adapter's content is pushed down by the top-bar height. Otherwise
        // it sits at the origin.
        float top = Global.Instance.isBang ? ScreenParams.IphoneXTopHeight : 0;
        Assert.Equal(new Vector2(0, top), adapter.adapterNode.xy);
        Assert.Equal("Education", node.uiStatus.selectedPage);
        Assert.Equal(GameStatus.Progress, node.status);

        var stages = node.mainData.stageDataRoot.config.configList;
        Assert.True(stages.Count >= 2);
        // There is one list child per configured stage, in config order. The loop checks that each
        // row holds the same config object and shows its name and description.
        Assert.Equal(stages.Count, node.uiNode.stageList.numChildren);
        for (int i = 0; i < stages.Count; i++)
        {
            var item = Assert.IsType<StageNode>(node.uiNode.stageList.GetChildAt(i));
            Assert.Same(stages[i], item.stageConfig);
            Assert.Equal(stages[i].name, item.nameLabel.text);
            Assert.Equal(stages[i].desc, item.descLabel.text);
        }

        Assert.True(Playing("EducationBGM"));
        Assert.Same(startPopup, SingletonData<PopupManager>.Instance.GetTopWindow());
        // Hiding the start popup first lets the settings window become the top one.
        startPopup.Hide();

        // The test button stays hidden while the test-tool flag is off. PopupTests turns that flag
        // on before entering.
        Assert.False(node.testButton.visible);
        Assert.True(HostInput.Click(node.settingBtn));
        Assert.IsType<SettingWindow>(SingletonData<PopupManager>.Instance.GetTopWindow());
    }

    [Fact]
    public void LeavingTheSceneTearsTheScreenDown()
    {
        EducationNode node = Enter();
        // The scene is kept in a local so it can be checked after the scene change, when the
        // node's own field has been cleared.
        BattleScene battleScene = node.battleScene;
        Assert.True(Playing("EducationBGM"));

        SceneManager.LoadScene("Start");
        Frames(1);

        Assert.Null(EducationNode.Instance);
        Assert.Equal(GameStatus.Over, node.status);
        Assert.Null(node.battleScene);
        // This uses == rather than Assert.Null because a destroyed Unity object compares equal to
        // null while the reference is still set.
        Assert.True(battleScene == null);
        Assert.Null(TrashMan.instance);
        Assert.Null(UIPackage.GetByName("EducationUI"));
        Assert.Null(UIPackage.GetByName("EducationBg1UI"));
        Assert.False(Playing("EducationBGM"));
        Assert.Equal(0, GRoot.inst.GetChildren().Count(c => c is EducationAdapterNode));
        // The extra frames let leftover callbacks run, so a late exception is caught by the base
        // class's Dispose check.
        Frames(10);
    }
}
