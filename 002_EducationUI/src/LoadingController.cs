/*
 * Prepares global UI settings for the loading scene and shows the loading window. Start turns off
 * multi-touch, sets the frame rate and FairyGUI modal, scroll and drag settings, registers a bold
 * font under a family name, initializes the SDK manager, then binds the loading UI and opens the
 * window. OnDestroy unregisters the font.
 */
using FairyGUI;
using StartUI;
using UnityEngine;

using LoadingUI;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour
{
    /// <summary>
    /// 配置字体（注意是粗体）
    /// </summary>
    private BaseFont _font;
    
    void Awake()
    {
                
    }

    void Start()
    {
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = CommonConfig.TargetFrameRate;
        SingletonData<PopupManager>.Instance.clearStartOption();
        UIConfig.modalLayerColor = new Color(0, 0, 0, 1);
        UIConfig.touchScrollSensitivity = 80;
        UIConfig.touchDragSensitivity = 0;
        SingletonData<SettingManager>.Instance.SetDefaultFont(null);

        _font = FairyGUI.FontManager.GetFont("res/Fonts/Alibaba-PuHuiTi-Bold"); // 主要是为了protoUI能用这个字体，直接系统换字体的话没有设计图字体效果好
        // Registered under this name so that UI text asking for this family gets the loaded bold
        // font.
        FontManager.RegisterFont(_font, "Alibaba PuHuiTi B");

        LGSDKManager.InitManager();
        InitLoading();
    }
    
    void InitLoading()
    {
        Common.PropertyTestLog("Profile LoadingController InitLoading ");
        LoadingUIBinder.BindAll();
        
        new LoadingWindow().Show();
        
        Common.PropertyTestLog("Profile LoadingController ShowWindow LoadingWindow ");
    }

    void OnDestroy()
    {
        FairyGUI.FontManager.UnregisterFont(_font);
    }
}
