using System;
using System.Collections.Generic;
using GameLib;
using UnityEngine;

public interface IConfigHandler
{
    bool configLoaded { get; }
    bool loadAsync { get; set; }
    void LoadConfig();
    void ChangeLanguage();
}

public interface IDataHandler
{
    void ReloadUserData();
    void SaveCacheData();
    void ChangeLanguage();
    void ClearGameDataByPrefix();
    void ReloadConfigByPrefix();
    void ReloadUserDataByPrefix();
    void SetUserDataTable(string str = "");
}

public enum DBType
{
    PlayerPrefs,
    Sqlite
}

public interface IDatabaseAccess
{
    void registerKey(string[] keys);
    void openDB();
    void closeDB();
    void dropDB();
    void clearDB();
    string getValue(string key);
    void setValue(string key, string value);
    void removeValue(string key);
    void saveDB();
    Dictionary<string, object> exportDB();
    void update(float dt);
}

public static class DataHandlerUtils
{
    /// <summary>
    /// Prepended to the config URLs and table names of data handlers that ask for it.
    /// </summary>
    public static string ExtraPrefix = "";
}

/// <summary>
/// Reads the game's files: a TextAsset (config) from res/config/path, anything else through
/// Resources from res/path. Null when the file is missing.
/// </summary>
public class FileUtils : SingletonData<FileUtils>
{
    public const string ConfigFolder = "config/";

    public T LoadFromFile<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load<T>(typeof(T) == typeof(TextAsset) ? ConfigFolder + path : path);
    }

    /// <summary>
    /// The files are local, so the callback runs at once.
    /// </summary>
    public void LoadFromFileAsync<T>(string path, Action<T> callback) where T : UnityEngine.Object
    {
        callback(LoadFromFile<T>(path));
    }
}

/// <summary>
/// Config-only twin of DataHandler: one instance per type, a config read from a text asset into
/// _config (or, for protobuf handlers, handed to OnLoadConfig as it is).
/// </summary>
public abstract class ConfigHandler<T> : IConfigHandler where T : new()
{
    private const string EncryptKey = "<xxtea-key>";

    private static T _instance = new T();

    protected string _configRelativeURL;
    protected Dictionary<string, object> _config;
    public bool isProtobuf = false;

    public static T Instance
    {
        get { return _instance; }
    }

    public bool configLoaded { get; set; }

    public bool loadAsync { get; set; }

    protected ConfigHandler()
    {
        loadAsync = true;
        OnInit();
    }

    protected abstract void OnInit();

    public virtual void ChangeLanguage()
    {
    }

    public void LoadConfig()
    {
        configLoaded = false;
        if (_configRelativeURL == null)
        {
            OnLoadConfig(null);
        }
        else if (loadAsync)
        {
            SingletonData<FileUtils>.Instance.LoadFromFileAsync<TextAsset>(_configRelativeURL, OnLoadConfig);
        }
        else
        {
            OnLoadConfig(SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>(_configRelativeURL));
        }
    }

    protected virtual void OnLoadConfig(TextAsset textAsset)
    {
        configLoaded = true;
        if (!isProtobuf && textAsset != null)
        {
            _config = JsonParse.DeserializeObject<Dictionary<string, object>>(XXTEA.Decrypt(textAsset.text, EncryptKey));
        }
    }
}
