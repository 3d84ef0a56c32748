/*
 * Opening scene: adds the start UI package on Awake, builds the full-screen start node and loads
 * the Loading scene after a delay, and removes the package on destroy.
 */
using DG.Tweening;
using FairyGUI;
using StartUI;
using UnityEngine;

public class StartController : MonoBehaviour
{
    public const string PackageName = "StartUI";
    
    void Awake()
    {
        CacheManager.AddPackage(PackageName);
    }

    void Start()
    {
        Application.targetFrameRate = CommonConfig.TargetFrameRate;
        InitStart();
    }

    void InitStart()
    {
        StartUIBinder.BindAll();
        
        UIPanel panel = this.GetComponent<UIPanel>();
        panel.packageName = PackageName;
        panel.componentName = "StartNode";
        panel.CreateUI();

        GObject start = panel.ui as StartNode;
        // Stretches the start node to fill the screen.
        start.MakeFullScreen();

        // Loads the Loading scene once the delay set on the start node ends.
        FairyGUIAction.runDelayAction(start, 1, delegate
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
            }
        );
    }

    void OnDestroy()
    {
        CacheManager.RemovePackage(PackageName);
    }
}
