using FairyGUI;
using GameLib.NotificationCenter;
using LoadingUI;

/// <summary>
/// The loading screen. It starts the shared UI and the Global hub at once (Global's Start, which
/// readies the SDKs and notifications, then runs before the game loads); at the next timer tick it
/// loads the game data and asks for the education scene. It closes when that scene posts
/// "LoadingCloseWindowNotification".
/// </summary>
public class LoadingWindow : Window
{
    public const string PackageName = "LoadingUI";
    public const string CloseNotification = "LoadingCloseWindowNotification";

    protected override void OnInit()
    {
        CacheManager.AddPackage(PackageName);
        contentPane = LoadingNode.CreateInstance();
        contentPane.MakeFullScreen();
    }

    protected override void OnShown()
    {
        NotificationCenter.Default.Register(CloseNotification, this, msg => Hide());
        SingletonData<SettingManager>.Instance.LoadCommonPackages();
        Global.Instance.CreateNetworkLoadingNode();
        Global.Instance.CreateLocusAnimationNode();
        Timers.inst.Add(0, 1, LoadGame);
    }

    protected override void OnHide()
    {
        NotificationCenter.Default.RemoveRegister(CloseNotification, this);
        Timers.inst.Remove(LoadGame);
        Dispose();
        CacheManager.RemovePackage(PackageName);
    }

    private void LoadGame(object param)
    {
        ConfigHandler<ModuleManager>.Instance.LoadGameData();
        // The sound system starts with the saved music and sound switches and volumes.
        SingletonData<SoundManager>.Instance.configAll();
        SingletonData<SettingManager>.Instance.firstLogin = true;
        Global.Instance.LoadNewScene(SceneName.Education);
    }
}
