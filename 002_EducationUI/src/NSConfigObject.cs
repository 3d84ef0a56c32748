using System;
using System.Collections.Generic;

/// <summary>
/// Base of the game's plain objects.
/// </summary>
public class NSObject
{
}

/// <summary>
/// Base of the config objects: an id and the parameters it is read from.
/// </summary>
public class NSConfigObject : NSObject
{
    public int id { get; protected set; }

    public virtual void initialize(Dictionary<string, object> parameters)
    {
        initializeByParameters(parameters);
    }

    /// <summary>
    /// One entry of a keyed table: the key is the id unless the entry names its own.
    /// </summary>
    public virtual void initialize(string key, Dictionary<string, object> parameters)
    {
        id = ObjectConvert.toInt(key);
        initializeByParameters(parameters);
    }

    public virtual void initializeByParameters(Dictionary<string, object> parameters)
    {
        id = parameters.intValue("id", id);
    }
}

/// <summary>
/// A config entry with a weight for weighted random picks.
/// </summary>
public class NSWeightObject : NSConfigObject
{
    public int weight { get; protected set; }

    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);
        weight = parameters.intValue("weight");
    }
}

public interface IUpdateTimeObject
{
    bool updateByNtpTime(int ntpTime);
}

public interface IObjectCount
{
    double count { get; }
    ObjectConfig objectConfig { get; }
}

/// <summary>
/// Holds one number.
/// </summary>
public class NumberObject
{
    private double _value;

    public void initialize(int value)
    {
        _value = value;
    }

    public int getInt()
    {
        return (int)_value;
    }

    public void setInt(int value)
    {
        _value = value;
    }

    public double getDouble()
    {
        return _value;
    }

    public void setDouble(double value)
    {
        _value = value;
    }
}

/// <summary>
/// A refresh timer on network time: the target is the start of the day refreshDay days after the
/// current one (local midnight); when the time reaches it, startEvent fires and the timer re-arms.
/// </summary>
public class UpdateTimeObject : IUpdateTimeObject
{
    public string name;
    public int type;
    public int refreshDay = 1;

    public event Action startEvent;

    public int targetTime { get; set; }

    /// <summary>
    /// Arms the timer from now; with reset false a timer already armed keeps its target.
    /// </summary>
    public void start(bool reset)
    {
        if (reset || targetTime == 0)
        {
            targetTime = NTPManger.nextZeroTime(NTPManger.Instance.time, refreshDay);
        }
    }

    public bool updateByNtpTime(int ntpTime)
    {
        if (ntpTime < targetTime)
        {
            return false;
        }
        targetTime = NTPManger.nextZeroTime(ntpTime, refreshDay);
        startEvent?.Invoke();
        return true;
    }
}
