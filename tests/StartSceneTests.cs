/*
 * Registers the scenes, loads scene 0 and checks that the splash StartNode fills GRoot with its
 * background and logo while its package is loaded; about a second later the active scene is
 * "Loading", the package has been removed and no StartNode remains.
 */
using FairyGUI;
using StartUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Scene 0 as the player builds it: the splash, then the switch to "Loading".</summary>
public class StartSceneTests : GameTest
{
    [Fact]
    public void SplashShowsThenSwitchesToLoadingAfterOneSecond()
    {
        Program.RegisterScenes();
        EngineHost.LoadSceneNow(0);
        Frames(1);

        var start = Assert.IsType<StartNode>(GRoot.inst.GetChildAt(0));
        Assert.Equal(GRoot.inst.size, start.size);
        Assert.NotNull(start.adapterNode.bg);
        Assert.NotNull(start.adapterNode.logo);
        Assert.NotNull(UIPackage.GetByName(StartController.PackageName));

        // At 55 frames the switch has not happened yet; the loop allows up to 10 more frames for
        // it, which brackets one second at 60 frames per second.
        Frames(55);
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        for (int i = 0; i < 10 && SceneManager.GetActiveScene().name == "Start"; i++) Frames(1);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Null(UIPackage.GetByName(StartController.PackageName));
        Assert.DoesNotContain(GRoot.inst.GetChildren(), o => o is StartNode);
    }
}
