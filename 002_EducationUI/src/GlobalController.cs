using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scenes in build order.
/// </summary>
public enum SceneName
{
    Start = 0,
    Loading = 1,
    Education = 2,
}

public enum GlobalSceneType
{
    SceneTypeNone,
    SceneTypeEdu,
}

/// <summary>
/// What the player may trigger: everything, only the guide, or nothing.
/// </summary>
public enum GlobalControlType
{
    All,
    Guide,
    None,
}

/// <summary>
/// Sits on the persistent "Global" GameObject and hands Unity's messages on to Global.
/// </summary>
public class GlobalController : MonoBehaviour
{
    // The Global that added this controller (its constructor has already made it the instance).
    private Global _global;

    void Awake()
    {
        _global = Global.Instance;
        _global.Awake();
    }

    void Start()
    {
        _global.Start();
    }

    void Update()
    {
        _global.Update();
    }

    void OnDestroy()
    {
        _global.OnDestroy();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        _global.OnApplicationPause(pauseStatus);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        _global.OnApplicationFocus(focusStatus);
    }

    void OnApplicationQuit()
    {
        _global.OnApplicationQuit();
    }

    public void LoadNewScene(SceneName sceneIndex)
    {
        SceneManager.LoadScene((int)sceneIndex);
    }

    public void UnloadUnusedAssets(Action callback)
    {
        Resources.UnloadUnusedAssets();
        if (callback != null)
        {
            callback();
        }
    }
}
