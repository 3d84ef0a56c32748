/*
 * Base skill that runs per-frame logic until it marks itself done. Subclasses that return true
 * from needStatusObject get a StatusObject, whose status and action tables are exposed here. That
 * object is updated each frame before updateByNormalOver. stop clears and drops it, and
 * startWithUnit recreates it when the skill is reused.
 */
using System.Collections.Generic;

public class UnitBaseSkill : SkillInterval
{
    public virtual bool needStatusObject { get { return false; } }
    protected bool _normalOver = false;//是否已处理完成
    private StatusObject _statusObject;

    /// <summary>
    /// These forwarders use _statusObject directly, so they throw when needStatusObject is false or
    /// after stop.
    /// </summary>
    public int baseStatus
    {
        get { return _statusObject.status; }
        set { _statusObject.status = value; }
    }
    public Dictionary<int, System.Action> statusActions { get { return _statusObject.statusActions; } }
    public Dictionary<int, System.Action<float>> updateActions { get { return _statusObject.updateActions; } }
    public Dictionary<int, System.Action> leaveActions { get { return _statusObject.leaveActions; } }
    public System.Action<float> defaultUpdateAction { get { return _statusObject.defaultUpdateAction; } set { _statusObject.defaultUpdateAction = value; } }

    public Dictionary<int, int> nextStatuses { get; private set; }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        if (needStatusObject)
        {
            _statusObject = new StatusObject();
            // nextStatuses is created only here, and neither stop nor startWithUnit resets it.
            nextStatuses = new Dictionary<int, int>();
        }
    }

    /// <summary>
    /// Resets completion so a reused skill runs again; one stopped earlier gets a new status object.
    /// </summary>
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        _normalOver = false;
        if (needStatusObject && _statusObject == null)
        {
            _statusObject = new StatusObject();
        }
    }

    public override void update(float dt)
    {
        base.update(dt);

        // Once _normalOver is true, neither the status object nor updateByNormalOver runs again
        // until startWithUnit resets the flag.
        if (_normalOver)//已处理完
        {
            return;
        }
        if (needStatusObject)
        {
            _statusObject.update(dt);
        }
        updateByNormalOver(dt);
    }

    public override void stop()
    {
        if (needStatusObject)
        {
            _statusObject.status = 0;
            _statusObject.clearAction();
            _statusObject = null;
        }
        base.stop();
    }

    protected virtual void updateByNormalOver(float dt) { }

    public override bool isDone()
    {
        return _normalOver;
    }
}
