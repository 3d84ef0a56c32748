/*
 * Reads module.json to build two registries keyed by module name. Entries with a configPath go
 * into the config handlers and entries with a tableName go into the data handlers, each taken from
 * the static Instance property of the type named in "class". The data module names are then
 * registered with the database manager. LoadGameData runs start-up in order: this list, every
 * module config loaded synchronously, the login, then ReloadGameData. ReloadGameData reloads user
 * defaults before each module's data and stores the app version. The remaining methods apply one
 * operation (clear, reload by prefix, language change) to every registered handler.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class ModuleManager : ConfigHandler<ModuleManager>
{
    private Dictionary<string, IConfigHandler> _moduleConfigs;
    private Dictionary<string, IDataHandler> _moduleDatas;
    public Dictionary<string, IConfigHandler> moduleConfigs { get { return _moduleConfigs; } }
    public Dictionary<string, IDataHandler> moduleDatas { get { return _moduleDatas; } }
    protected override void OnInit()
    {
        _configRelativeURL = "module.json";
        _moduleConfigs = new Dictionary<string, IConfigHandler>();
        _moduleDatas = new Dictionary<string, IDataHandler>();

    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        // Clearing first lets a reload rebuild both registries from scratch instead of keeping
        // handlers of modules no longer listed.
        _moduleConfigs.Clear();
        _moduleDatas.Clear();
        List<object> configs = DictionaryConvert.listValue(_config, "config");
        foreach (object e in configs)
        {
            Dictionary<string, object> configDic = ObjectConvert.toDictionary(e);
            string className = DictionaryConvert.stringValue(configDic, "class");
            string module = DictionaryConvert.stringValue(configDic, "module");
            string configPath = DictionaryConvert.stringValue(configDic, "configPath");
            string tableName = DictionaryConvert.stringValue(configDic, "tableName");
            var type = System.Type.GetType(className);
            if (!string.IsNullOrEmpty(configPath))
            {
                IConfigHandler handler;
                // For a duplicate module with a configPath, continue skips the whole entry,
                // including its tableName check below, so the first entry wins.
                if (_moduleConfigs.TryGetValue(module, out handler)) continue;
                IConfigHandler config = ObjectConvert.getStaticProperty<IConfigHandler>(type, "Instance");
                _moduleConfigs.Add(module, config);
            }
            if (!string.IsNullOrEmpty(tableName))
            {
                IDataHandler handler;
                if (_moduleDatas.TryGetValue(module, out handler)) continue;
                IDataHandler data = ObjectConvert.getStaticProperty<IDataHandler>(type, "Instance");
                _moduleDatas.Add(module, data);
            }

        }
        // Runs after the loop so the database receives every data module name at once.
        Singleton<DatabaseManager>.Instance.registerKey(DictionaryConvert.getKeys(moduleDatas));
    }

    /// <summary>
    /// Start-up of the player data, run by the loading window: this module list (which opens the
    /// database), every module's config, the login (it sets the per-user secret that the private
    /// tables are read with), then every module's data.
    /// </summary>
    public void LoadGameData()
    {
        // Forces a synchronous load so _moduleConfigs is filled before the loop below reads it.
        loadAsync = false;
        LoadConfig();
        foreach (IConfigHandler handler in _moduleConfigs.Values)
        {
            handler.loadAsync = false;
            handler.LoadConfig();
        }
        DataHandler<UserBaseDataHandler>.Instance.loginStart();
        ReloadGameData();
    }

    public void ReloadGameData()
    {
        DataHandler<UserDefaultsDataHandler>.Instance.ReloadUserData();
        foreach (var e in _moduleDatas)
        {
            e.Value.ReloadUserData();
        }

        //初始化AppVersion
        string version = Common.StringFromUserDefaults("AppVersion");
        string curVersion = Application.version;
        // The running version is stored when none is stored or the stored one differs; an
        // unchanged version is left alone.
        if (string.IsNullOrEmpty(version) || !version.Equals(curVersion))
        {
            Common.SetStringToUserDefaults(curVersion, "AppVersion");
        }
    }

    public void ClearGameDataByPrefix()
    {
        foreach (var e in _moduleDatas)
        {
            e.Value.ClearGameDataByPrefix();
        }
    }

    public void ReloadGameConfigByPrefix()
    {
        foreach (var e in _moduleDatas)
        {
            e.Value.ReloadConfigByPrefix();
        }
    }

    public void ReloadGameDataByPrefix()
    {
        foreach (var e in _moduleDatas)
        {
            e.Value.ReloadUserDataByPrefix();
        }
    }


    //删除全部数据库
    public void DropDB()
    {
        Singleton<DatabaseManager>.Instance.dropDB();
    }

    //切换语言
    public override void ChangeLanguage()
    {
        foreach (var kv in _moduleDatas)
        {
            // Entries that ObjectConvert.isNull reports as null are skipped rather than called.
            if (ObjectConvert.isNull(kv.Value)) continue;
            kv.Value.ChangeLanguage();
        }
        foreach (var kv in _moduleConfigs)
        {
            if (ObjectConvert.isNull(kv.Value)) continue;
            kv.Value.ChangeLanguage();
        }
        DateTimeFormatter.ChangeLanguage();
    }
    
}
