/*
 * Scene component that sets up the teaching scene. Awake reloads scene settings, creates a hidden
 * guide layer, adds the two UI packages, unloads unused assets, builds the panel's root component
 * and starts EducationNode. Start closes the loading and transition windows, plays background
 * music, turns off multi-touch and sets the frame rate. OnDestroy clears the static panel, stops
 * music and coroutines, and removes the packages that Awake added.
 */
using System.Collections.Generic;
using EducationUI;
using FairyGUI;
using GameLib;
using GameLib.NotificationCenter;
using UnityEngine;

/**
 * 教学场景
 */
public class EducationController : MonoBehaviour
{
    private List<string> _addPackageList = new List<string>();
    /// <summary>
    /// Static handle to this scene's panel, set in Awake and cleared in OnDestroy, so it is null
    /// outside the scene's lifetime.
    /// </summary>
    public static UIPanel eduPanel;
    public const string ResourceName = "EducationAdapterNode";

    void Awake()
    {
        Common.PropertyTestLog("Profile EducationController Awake ");
        
        SingletonData<SettingManager>.Instance.ReloadCurrentSceneData();

        Global.Instance.CreateGuideLayerNode();
        Global.Instance.GuideLayer.visible = false;
        
        Common.PropertyTestLog("Profile EducationController ReloadLevel ");

        _addPackageList.Add("EducationBg1UI");
        _addPackageList.Add("EducationUI");
        // Packages are added before CreateUI, since the panel's component is taken from the
        // EducationUI package.
        foreach (var package in _addPackageList)
        {
            CacheManager.AddPackage(package);
        }
        
        Common.PropertyTestLog("Profile EducationController AddPackage ");

        Resources.UnloadUnusedAssets();

        Common.PropertyTestLog("Profile EducationController UnloadUnusedAssets ");

        UIPanel panel = this.GetComponent<UIPanel>();
        
        panel.packageName = "EducationUI";
        panel.componentName = ResourceName;
        panel.CreateUI();
        
        eduPanel = panel;
        
        EducationNode.Instance.start();

        Common.PropertyTestLog("Profile EducationController CreateUI ");
        
        Global.Instance.sceneType = GlobalSceneType.SceneTypeEdu;
    }

    void OnDestroy()
    {
        eduPanel = null;

        SoundManager.stopMusic();
        
        StopAllCoroutines();
        
        // Removes the packages recorded in the list, which is then cleared.
        foreach (var package in _addPackageList)
        {
            CacheManager.RemovePackage(package);
        }
        
        _addPackageList.Clear();
    }
    
    void Start()
    {
        Common.PropertyTestLog("Profile EducationController Start ");
        
        // The loading and transition windows are closed here, after Awake has already built the
        // scene's UI.
        GameLib.NotificationCenter.NotificationCenter.Default.Post("LoadingCloseWindowNotification", null, null, false);
        GameLib.NotificationCenter.NotificationCenter.Default.Post("TransitionCloseWindowNotification", null, null, false);

        Common.PropertyTestLog("Profile EducationController Post Notification ");
        
        SoundManager.playMusic("EducationBGM", 1, 0);

        Common.PropertyTestLog("Profile EducationController playMusic ");

        Common.PropertyTestLog("Profile EducationController ReloadBuilding ");

        Input.multiTouchEnabled = false;

        Application.targetFrameRate = CommonConfig.TargetFrameRate;
    }
}
