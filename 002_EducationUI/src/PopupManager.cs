using System.Collections.Generic;
using FairyGUI;
using UnityEngine.SceneManagement;

/// <summary>
/// Called once a closing window has left the stage.
/// </summary>
public delegate void OnRemovedFromStageEvent();

/// <summary>
/// A popup the PopupManager can show, find, and close (the back key closes the top one).
/// </summary>
public interface IPopupWindow
{
    /// <summary>
    /// The name of the window's content component.
    /// </summary>
    string windowName { get; }

    void Show();

    /// <summary>
    /// Whether the back key may close this window.
    /// </summary>
    bool CanQuit();

    /// <summary>
    /// Closes the window; removedEvent (may be null) runs when it has left the stage.
    /// </summary>
    void CloseWindowDoEvent(OnRemovedFromStageEvent removedEvent);
}

/// <summary>
/// Base of the game's popups: a modal FairyGUI window that the PopupManager knows while it is on
/// the stage. Subclasses set contentPane in OnInit.
/// </summary>
public class PopupWindow : Window, IPopupWindow
{
    private OnRemovedFromStageEvent _removedEvent;

    public PopupWindow()
    {
        name = GetType().Name;
        modal = true;
        onAddedToStage.Add(AddedToStage);
        onRemovedFromStage.Add(RemovedFromStage);
    }

    public string windowName
    {
        get { return contentPane != null ? contentPane.name : name; }
    }

    public virtual bool CanQuit()
    {
        return true;
    }

    public void CloseWindowDoEvent(OnRemovedFromStageEvent removedEvent)
    {
        _removedEvent = removedEvent;
        Hide();
    }

    private void AddedToStage()
    {
        SingletonData<PopupManager>.Instance.AddWindow(this);
    }

    private void RemovedFromStage()
    {
        SingletonData<PopupManager>.Instance.RemoveWindow(this);
        OnRemovedFromStageEvent removedEvent = _removedEvent;
        _removedEvent = null;
        if (removedEvent != null)
        {
            removedEvent();
        }
    }
}

/// <summary>
/// Keeps the popups on the stage in the order shown, and the start options: popups queued to
/// show once the game screen is up (TriggerPopupOption).
/// </summary>
public class PopupManager : SingletonData<PopupManager>
{
    private readonly List<IPopupWindow> _windows = new List<IPopupWindow>();
    private readonly List<IPopupWindow> _startOptions = new List<IPopupWindow>();

    public void ShowWindow(IPopupWindow window)
    {
        window.Show();
    }

    public void AddWindow(IPopupWindow window)
    {
        _windows.Remove(window);
        _windows.Add(window);
    }

    public void RemoveWindow(IPopupWindow window)
    {
        _windows.Remove(window);
    }

    public IPopupWindow GetTopWindow()
    {
        return _windows.Count > 0 ? _windows[_windows.Count - 1] : null;
    }

    public IPopupWindow GetWindow(string name)
    {
        return _windows.Find(w => w.windowName == name);
    }

    public void HideAllWindow()
    {
        foreach (IPopupWindow window in _windows.ToArray())
        {
            window.CloseWindowDoEvent(null);
        }
    }

    /// <summary>
    /// Queues a popup to show at the next TriggerPopupOption.
    /// </summary>
    public void AddStartOption(IPopupWindow window)
    {
        _startOptions.Add(window);
    }

    public void clearStartOption()
    {
        _startOptions.Clear();
    }

    /// <summary>
    /// Shows the next queued start option; it waits while another popup is open, unless forced.
    /// </summary>
    public void TriggerPopupOption(bool force = false)
    {
        if (_startOptions.Count == 0 || (!force && GetTopWindow() != null))
        {
            return;
        }
        IPopupWindow window = _startOptions[0];
        _startOptions.RemoveAt(0);
        ShowWindow(window);
    }

    public void ReloadLoadingScene()
    {
        HideAllWindow();
        ShowWindow(new TransitionWindow());
        Global.Instance.LoadNewScene(SceneName.Loading);
    }

    /// <summary>
    /// The transition window covers the switch until the education scene closes it.
    /// </summary>
    public void ReloadEducationScene(string sceneName)
    {
        ShowWindow(new TransitionWindow());
        SceneManager.LoadScene(sceneName);
    }
}
