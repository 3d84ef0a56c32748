/*
 * A generic base for a singleton data table that holds a config dictionary and a per-user
 * dictionary. LoadConfig reads a text asset, either async or sync, and OnLoadConfig decrypts it
 * with XXTEA and parses the JSON into _config unless isProtobuf is set. LoadUserData reads the
 * user table from DatabaseManager under tableName, parses the JSON, and saves an empty table when
 * nothing usable is stored. SetUserData and DelUserData change the dictionary and save it back as
 * JSON. Subclasses set the URL and table name in OnInit.
 */
using System.Collections.Generic;
using GameLib;
using UnityEngine;

public enum EncryptType
{
    None,
    Common,
    Private
}

public abstract class DataHandler<T> : IDataHandler, IConfigHandler where T : new ()
{
    private const string EncryptKey = "<xxtea-key>";

    protected string _configRelativeURL;
    protected string _tableName;
    protected Dictionary<string, object> _userData;
    /// <summary>
    /// One T per closed generic type, created by new T() when that type is first initialized.
    /// </summary>
    private static T _instance = new T();

    public bool isProtobuf = false;

    protected Dictionary<string, object> _config;

    public Dictionary<string, object> userData
    {
        get
        {
            return _userData;
        }
    }
    
    public bool configLoaded
    {
        get;
        set;
    }

    public bool loadAsync
    {
        get;
        set;
    }

    public static T Instance 
    {
        get
        {
            return _instance;
        }
    }

    private string configRelativeURL
    {
        get
        {
            // The prefix is added only when the flag is set and ExtraPrefix is non-empty. For
            // example, prefix "a_" with URL "x" gives "a_x".
            if (hasConfigExtraPrefix &&
                DataHandlerUtils.ExtraPrefix.Length > 0)
            {
                return DataHandlerUtils.ExtraPrefix + _configRelativeURL;
            }
            else
            {
                return _configRelativeURL;
            }
        }
    }

    public string tableName
    {
        get
        {
            if (hasTableExtraPrefix &&
                DataHandlerUtils.ExtraPrefix.Length > 0)
            {
                return DataHandlerUtils.ExtraPrefix + _tableName;
            }
            else
            {
                return _tableName;
            }
        }
    }

    public virtual EncryptType encryptType
    {
        get
        {
            // The default is Private. The read and write helpers pass string.Empty as the key for
            // Private, EncryptKey for Common and null for None.
            return EncryptType.Private;
        }
    }

    public bool hasTableExtraPrefix = false;
    public bool hasConfigExtraPrefix = false;

    protected DataHandler()
    {
        loadAsync = true;
        // OnInit runs from the base constructor, before any derived constructor body. It sees
        // derived field initializers but none of the values set in derived constructor bodies.
        OnInit();
    }

    protected abstract void OnInit();

    public virtual void DropDB()
    {
        // Without a table name nothing is reset. Otherwise the data is replaced with an empty
        // dictionary and saved.
        if (tableName != null)
        {
            _userData = new Dictionary<string, object>();
            SaveUserData();
        }
    }

    public virtual void ChangeLanguage()
    {

    }

    public void LoadConfig()
    {
        Debug.Log($"init {typeof(T)}");    
        configLoaded = false;
        LoadConfig(configRelativeURL);
    }

    protected void LoadConfig(string configRelativeURL)
    {
        // A null URL, a missing asset and an asset with null text all end in OnLoadConfig(null).
        if (configRelativeURL == null)
        {
            OnLoadConfig(null);
        }else{
            if(loadAsync)
            {
                SingletonData<FileUtils>.Instance.LoadFromFileAsync<TextAsset>(configRelativeURL,(textAsset)=>{

                    if (textAsset == null || textAsset.text == null)
                    {
                        OnLoadConfig(null);
                    }else{

                        OnLoadConfig(textAsset);
                    }
                });
            }else{
                TextAsset textAsset = SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>(configRelativeURL);
                if (textAsset == null || textAsset.text == null)
                {
                    OnLoadConfig(null);
                }else{
                    OnLoadConfig(textAsset);
                }
            }
        }
    }

    protected virtual void OnLoadConfig(TextAsset textAsset)
    {
        // This is set even for a null asset or a protobuf handler, so it means the load attempt
        // finished, not that _config holds data. A null asset leaves _config unchanged.
        configLoaded = true;
        if (!isProtobuf)
            {

            if (textAsset != null)
            {
                Debug.Log("textAsset.text:" + textAsset.text);
                _config = JsonParse.DeserializeObject<Dictionary<string, object>>(
                        XXTEA.Decrypt(textAsset.text, EncryptKey));
            }
        }
    }

    public virtual void LoadUserData()
    {
        // Without a table name the data stays an empty dictionary and nothing is saved.
        _userData = new Dictionary<string, object>();
        if (tableName != null)
        {
            _userData = GetUserDataByDeserialize(tableName);

            // A null here covers both an empty stored value and JSON that failed to parse; in both
            // cases an empty table is saved over the stored one.
            if (_userData == null)
            {
                _userData = new Dictionary<string, object>();
                SaveUserData();
            }
        }

        if (_userData.TryGetValue("main", out object mainObject))
        {
            var mainDictionary = ObjectConvert.toDictionary(mainObject, null);
            // A "main" entry that does not convert to a dictionary is replaced by an empty one in
            // memory only; it is not saved here.
            if (mainDictionary == null)
            {
                _userData["main"] = new Dictionary<string, object>();
            }
        }

        OnLoadUserData();
    }
    
    protected virtual void OnLoadUserData()
    {
        
    }

    public void ReloadUserData()
    {
        CleanCacheData();
        LoadUserData();
    }

    public string GetUserDataString(string key)
    {
        var value = GetUserData(key);
        if (value == null)
        {
            return null;
        }
        else
        {
            return value.ToString();
        }
    }

    public object GetUserData(string key)
    {
        Dictionary<string, object> dictionary = ObjectConvert.toDictionary(_userData, null);
        if (dictionary == null)
        {
            return null;
        }

        if (!dictionary.TryGetValue(key, out object value))
        {
            return null;
        }

        return value;
    }

    /// <summary>
    /// Passing saveData false lets several keys change before a single SaveUserData. Nothing is
    /// written when tableName is null.
    /// </summary>
    public void SetUserData(string key, object value, bool saveData = true)
    {
        Dictionary<string, object> dictionary = ObjectConvert.toDictionary(_userData, null);
        if (dictionary == null)
        {
            return;
        }

        if (tableName == null)
        {
            return;
        }

        dictionary[key] = value;

        if (saveData == true)
        {
            SaveUserData();
        }
    }

    public void DelUserData(string key)
    {
        Dictionary<string, object> dictionary = ObjectConvert.toDictionary(_userData, null);
        if (dictionary == null)
        {
            return;
        }

        if (tableName == null)
        {
            return;
        }

        // It saves only when the key was present, so deleting an absent key writes nothing.
        if (dictionary.ContainsKey(key) == true)
        {
            dictionary.Remove(key);
            SaveUserData();
        }
    }

    public virtual void CleanCacheData()
    {
        
    }

    public virtual void RemoveDelegate()
    {
        
    }

    public virtual void SaveCacheData()
    {
        SaveUserData();
    }

    public virtual void SaveUserData()
    {
        SetUserDataBySerialize(tableName, _userData);
    }

    public virtual string GetUserDataTable()
    {
        return GetUserDataTableString(tableName);
    }

    private string GetUserDataTableString(string tableName)
    {
        if (encryptType == EncryptType.None)
        {
            return Singleton<DatabaseManager>.Instance.getValue(tableName, null);
        }
        else if (encryptType == EncryptType.Common)
        {
            return Singleton<DatabaseManager>.Instance.getValue(tableName, EncryptKey);
        }
        else
        {
            return Singleton<DatabaseManager>.Instance.getValue(tableName, string.Empty);
        }
    }

    private Dictionary<string, object> GetUserDataByDeserialize(string tableName)
    {
        var json = GetUserDataTableString(tableName);

        Debug.Log("tableName " + tableName + " json: " + json);

        if (string.IsNullOrEmpty(json))
        {
            return null;
        }

        // deserialize
        Dictionary<string, object> userDataObject = null;
        try
        {
            // Any exception from parsing is logged and turned into null, which the caller treats
            // as no stored data.
            userDataObject = JsonParse.DeserializeObject<Dictionary<string, object>>(json);
        }
        catch
        {
            Debug.LogError("tableName " + tableName + " json: " + json);
            userDataObject = null;
        }

        return userDataObject;
    }

    public void SetUserDataTable(string str)
    {
        SetUserDataTableByString(tableName, str);
    }

    private void SetUserDataTableByString(string tableName, string json)
    {
        if (encryptType == EncryptType.None)
        {
            Singleton<DatabaseManager>.Instance.setValue(tableName, json, null);
        }
        else if (encryptType == EncryptType.Common)
        {
            Singleton<DatabaseManager>.Instance.setValue(tableName, json, EncryptKey);
        }
        else
        {
            Singleton<DatabaseManager>.Instance.setValue(tableName, json, string.Empty);
        }
    }

    private void SetUserDataBySerialize(string tableName, object userData)
    {
        string json = JsonParse.SerializeObject(userData);

        Debug.Log("SetUserDataBySerialize.tableName:" + tableName + ",str:" + json);
        SetUserDataTableByString(tableName, json);
    }

    public void ReloadUserDataByPrefix()
    {
        if(hasTableExtraPrefix == false)
        {
            return;
        }

        ReloadUserData();
    }

    public void ReloadConfigByPrefix()
    {
        if(hasConfigExtraPrefix == false)
        {
            return;
        }

        // The load is forced synchronous so the config is reloaded by the time this returns; the
        // caller's async setting is put back afterwards.
        var previousLoadAsync =  this.loadAsync;
        this.loadAsync = false;
        LoadConfig();
        this.loadAsync = previousLoadAsync;
        
    }

    public void ClearGameDataByPrefix()
    {
        if(hasTableExtraPrefix == false)
        {
            return;
        }

        // Stores the serialized form of null under the prefixed table name.
        SetUserDataBySerialize(tableName,null);
    }

}
