using System;
using System.Collections.Generic;

/// <summary>
/// A small status machine: setting status runs the old status's leave action, then the new one's
/// action (which may set status again); update runs the current status's update action.
/// </summary>
public class StatusObject
{
    int _status;

    public Dictionary<int, Action> statusActions { get; private set; } = new Dictionary<int, Action>();

    public Dictionary<int, Action<float>> updateActions { get; private set; } = new Dictionary<int, Action<float>>();

    public Dictionary<int, Action> leaveActions { get; private set; } = new Dictionary<int, Action>();

    /// <summary>
    /// Runs on update when the current status has no update action.
    /// </summary>
    public Action<float> defaultUpdateAction { get; set; }

    public int status
    {
        get { return _status; }
        set
        {
            if (_status == value)
            {
                return;
            }
            int old = _status;
            _status = value;
            if (leaveActions.TryGetValue(old, out Action leave))
            {
                leave?.Invoke();
            }
            if (_status == value && statusActions.TryGetValue(value, out Action enter))
            {
                enter?.Invoke();
            }
        }
    }

    public void update(float dt)
    {
        if (updateActions.TryGetValue(_status, out Action<float> action))
        {
            action?.Invoke(dt);
        }
        else
        {
            defaultUpdateAction?.Invoke(dt);
        }
    }

    public void clearAction()
    {
        statusActions.Clear();
        updateActions.Clear();
        leaveActions.Clear();
        defaultUpdateAction = null;
    }
}
