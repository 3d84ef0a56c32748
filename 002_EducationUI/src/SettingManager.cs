using FairyGUI;
using UnityEngine.SceneManagement;

/// <summary>
/// Run-wide settings and state: the UI font, the shared UI packages, the current scene and
/// whether the game has logged in since the data was last reset (every start logs in).
/// </summary>
public class SettingManager : SingletonData<SettingManager>
{
    /// <summary>
    /// The alias LoadingController registers the bold font under.
    /// </summary>
    public const string DefaultFontName = "Alibaba PuHuiTi B";

    /// <summary>
    /// Packages every scene uses; they stay loaded for the whole run.
    /// </summary>
    public static readonly string[] CommonPackages = { "CommonUI", "ButtonUI", "GuideUI", "NetworkLoadingUI" };

    public bool hasCommonPackageLoaded { get; private set; }

    public string currentSceneName { get; private set; }

    public bool firstLogin { get; set; }

    /// <summary>
    /// Sets the font text uses when it names none; null picks the game's bold font.
    /// </summary>
    public void SetDefaultFont(string fontName)
    {
        UIConfig.defaultFont = string.IsNullOrEmpty(fontName) ? DefaultFontName : fontName;
    }

    public void LoadCommonPackages()
    {
        foreach (string package in CommonPackages)
        {
            CacheManager.AddPackage(package);
        }
        hasCommonPackageLoaded = true;
    }

    public void ReloadCurrentSceneData()
    {
        currentSceneName = SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// Forgets the state of this run, after the player data was reset.
    /// </summary>
    public void CleanCacheData()
    {
        firstLogin = false;
    }
}
