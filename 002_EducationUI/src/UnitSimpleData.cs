using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One piece of player data built from its config: from saved parameters when there are any, else
/// fresh from the config. toCacheData fills and returns the same cacheData dictionary every time,
/// so a parent that stores a child's cacheData sees it change in place.
/// </summary>
public class UnitSimpleData<TConfig>
{
    public TConfig config { get; private set; }
    public int id { get; protected set; }
    public Dictionary<string, object> cacheData { get; private set; }

    public UnitSimpleData()
    {
        cacheData = new Dictionary<string, object>();
        initialize();
    }

    public virtual void initialize()
    {
    }

    protected virtual void reloadDataByConfig()
    {
    }

    protected virtual void reloadDataByData(Dictionary<string, object> parameters)
    {
    }

    protected virtual void updateValue()
    {
    }

    public virtual Dictionary<string, object> toCacheData()
    {
        return cacheData;
    }

    public void reloadData(Dictionary<string, object> parameters, TConfig config)
    {
        this.config = config;
        if (parameters == null || parameters.Count == 0)
        {
            reloadDataByConfig();
        }
        else
        {
            reloadDataByData(parameters);
        }
        updateValue();
    }

    public void reloadByConfig(TConfig config)
    {
        reloadData(null, config);
    }

    public void reloadByData(Dictionary<string, object> parameters, TConfig config)
    {
        reloadData(parameters, config);
    }
}

/// <summary>
/// Player data of a keyed config table: one TData per config entry, in config order, read from
/// the saved entry of the same id or fresh from config.
/// </summary>
public class SimpleDataRoot<TConfig, TData, TConfigRoot> : UnitSimpleData<TConfigRoot>
    where TConfig : NSConfigObject, new()
    where TData : UnitSimpleData<TConfig>, new()
    where TConfigRoot : SimpleConfigRoot<TConfig>
{
    public List<TData> dataList { get; private set; }
    public Dictionary<int, TData> datas { get; private set; }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        reloadList(null);
    }

    protected override void reloadDataByData(Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        reloadList(parameters);
    }

    private void reloadList(Dictionary<string, object> saved)
    {
        dataList = new List<TData>();
        datas = new Dictionary<int, TData>();
        foreach (TConfig entry in config.configList)
        {
            TData data = new TData();
            data.reloadData(saved.dictionaryValue(entry.id.ToString()), entry);
            dataList.Add(data);
            datas[entry.id] = data;
        }
    }

    public override Dictionary<string, object> toCacheData()
    {
        foreach (var pair in datas)
        {
            cacheData[pair.Key.ToString()] = pair.Value.toCacheData();
        }
        return base.toCacheData();
    }
}

/// <summary>
/// Handler of one module: config from module + ".json" into configRoot, user data from the table
/// named module, whose "main" entry holds dataRoot.
/// </summary>
public abstract class SimpleDataHandler<TConfigRoot, TDataRoot, THandler> : DataHandler<THandler>
    where TConfigRoot : NSConfigObject, new()
    where TDataRoot : UnitSimpleData<TConfigRoot>, new()
    where THandler : new()
{
    public abstract string module { get; }
    public TConfigRoot configRoot { get; private set; }
    public TDataRoot dataRoot { get; private set; }

    protected override void OnInit()
    {
        _tableName = module;
        _configRelativeURL = module + ".json";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new TConfigRoot();
        configRoot.initialize(_config);
    }

    protected override void OnLoadUserData()
    {
        base.OnLoadUserData();
        dataRoot = new TDataRoot();
        dataRoot.reloadData(ObjectConvert.toDictionary(_userData.objectValue("main")), configRoot);
    }

    public override void SaveCacheData()
    {
        _userData["main"] = dataRoot.toCacheData();
        base.SaveCacheData();
    }
}

/// <summary>
/// Config-only handler of one module: module + ".json" into configRoot.
/// </summary>
public abstract class SimpleConfigHandler<TConfigRoot, THandler> : ConfigHandler<THandler>
    where TConfigRoot : NSConfigObject, new()
    where THandler : new()
{
    public abstract string module { get; }
    public TConfigRoot configRoot { get; private set; }

    protected override void OnInit()
    {
        _configRelativeURL = module + ".json";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        configRoot = new TConfigRoot();
        configRoot.initialize(_config);
    }
}
