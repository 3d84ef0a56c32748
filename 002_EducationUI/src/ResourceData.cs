/*
 * Tracks a resource's current amount in a lazily created NumberObject and saves or restores it,
 * together with id, through the cache dictionary. reloadCount clamps the amount to the config
 * limit when one is set. checkEnough and getLackCount compare a cost against the held amount.
 */
using System.Collections.Generic;

public class ResourceData : UnitSimpleData<ResourceConfig>, IObjectCount
{
    #region
    /// <summary>
    /// Both accessors create the NumberObject and call initialize(1) if it is missing, so a read
    /// before any load never dereferences null.
    /// </summary>
    public double cnt {
        get
        {
            if (ObjectConvert.isNull(cntObject))
            {
                cntObject = new NumberObject();
                cntObject.initialize(1);
            }
            return cntObject.getDouble();
        }
        private set
        {
            if (ObjectConvert.isNull(cntObject))
            {
                cntObject = new NumberObject();
                cntObject.initialize(1);
            }
            cntObject.setDouble(value);
        }
    }
    public double count { get { return cnt; } }
    public ObjectConfig objectConfig { get { return config.objectConfig; } }

    NumberObject cntObject;
    #endregion
    
    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();

        id = config.id;
        cnt = config.count;
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);

        id = parameters.intValue("id");
        cnt = parameters.doubleValue("count");
    }

    public override Dictionary<string, object> toCacheData()
    {
        cacheData["id"] = id;
        cacheData["count"] = cnt;
        return base.toCacheData();
    }

    /// <summary>
    /// A limit of zero or less means no cap; for example, limit 100 and count 150 store 100, while
    /// limit 0 stores 150 unchanged.
    /// </summary>
    public void reloadCount(double count)
    {
        if (config.limit > 0)
        {
            if (count > config.limit)
            {
                count = config.limit;
            }

            cnt = count;
        }
        else
        {
            cnt = count;
        }
    }

    public bool checkEnough(double cost)
    {
        return getLackCount(cost) <= 0;
    }

    public double getLackCount(double cost)
    {
        // For example, cost 30 with 20 held gives 10, so checkEnough is false, and cost 15 gives
        // 0.
        return Mathd.Max(0, cost - cnt);
    }
}
