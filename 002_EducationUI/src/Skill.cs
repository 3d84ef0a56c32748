using System.Collections.Generic;

/// <summary>
/// Something a unit does over time (SkillManager runs it). Made by type name, known by its tag.
/// </summary>
public class Skill
{
    public string tag;

    /// <summary>
    /// The manager drops the skill once it is done.
    /// </summary>
    public bool needRemove;

    public SkillConfigObject config;

    public Dictionary<string, object> parameters { get; private set; }

    public Unit unit { get; private set; }

    public virtual void initialize(Dictionary<string, object> parameters)
    {
        this.parameters = parameters ?? config?.parameters ?? new Dictionary<string, object>();
    }

    public virtual void startWithUnit(Unit unit)
    {
        this.unit = unit;
    }

    public virtual void update(float dt)
    {
    }

    public virtual void fixedUpdate(float dt)
    {
    }

    public virtual void midUpdate(float dt)
    {
    }

    public virtual void hurt(float count)
    {
    }

    public virtual void cure(float count)
    {
    }

    public virtual void stop()
    {
        unit = null;
    }

    public virtual bool isDone()
    {
        return false;
    }
}

/// <summary>
/// A skill that acts every interval seconds ("interval" in its parameters), the first time after
/// delay seconds.
/// </summary>
public class SkillInterval : Skill
{
    public float delay;

    public float interval;

    float _elapsed;

    bool _started;

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.parameters.TryGetValue("interval", out object value);
        interval = ObjectConvert.toFloat(value, interval);
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        _elapsed = 0;
        _started = false;
    }

    public override void update(float dt)
    {
        base.update(dt);
        _elapsed += dt;
        float wait = _started ? interval : delay;
        if (_elapsed < wait || (_started && interval <= 0))
        {
            return;
        }
        _elapsed -= wait;
        _started = true;
        onInterval();
    }

    protected virtual void onInterval()
    {
    }
}

/// <summary>
/// The config of a skill type: the parameters a skill gets when it is triggered without any.
/// </summary>
public class SkillConfigObject
{
    public Dictionary<string, object> parameters;
}
