using System.Collections.Generic;

/// <summary>
/// The class of unit a group's pool makes.
/// </summary>
public class UnitStackConfig
{
    public string className;

    public Dictionary<string, object> parameters;

    public UnitStackConfig(string className, Dictionary<string, object> parameters)
    {
        this.className = className;
        this.parameters = parameters;
    }
}

/// <summary>
/// One group's pool: the parked units waiting to be popped, and how many of its units are alive.
/// </summary>
public class UnitStackObject
{
    public UnitStackConfig config { get; private set; }

    public List<Unit> stack { get; private set; } = new List<Unit>();

    public int count;

    public UnitStackObject(UnitStackConfig config)
    {
        this.config = config;
    }
}
