using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Shared helpers: logs, ids, localised text and the user-defaults settings.
/// </summary>
public static class Common
{
    private const string LanguageKey = "Language";

    public static void Log(string message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// A log line stamped with the time since start, to follow start-up costs.
    /// </summary>
    public static void PropertyTestLog(string message)
    {
        Debug.Log(string.Format("[{0:0.000}] {1}", Time.realtimeSinceStartup, message));
    }

    public static string GenerateGlobalUniqueIdentifier()
    {
        return Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// The text of key in the current language; the key itself when there is none.
    /// </summary>
    public static string LocalizedStringForKey(string key)
    {
        return ConfigHandler<LocalizableDataHandler>.Instance.Localize(key, GetCurrentLanguage());
    }

    /// <summary>
    /// The language the player chose, else the table's default.
    /// </summary>
    public static string GetCurrentLanguage()
    {
        string language = StringFromUserDefaults(LanguageKey);
        return string.IsNullOrEmpty(language) ? ConfigHandler<LocalizableDataHandler>.Instance.defaultLanguage : language;
    }

    public static void SetCurrentLanguage(string language)
    {
        SetStringToUserDefaults(language, LanguageKey);
    }

    /// <summary>
    /// Moves the object's graphics to a render layer. Nothing is drawn in this build, so the layer
    /// has no effect to carry.
    /// </summary>
    public static void ChangeGraphicsLayer(DisplayObject displayObject, string layer)
    {
    }

    public static string StringFromUserDefaults(string key)
    {
        return DataHandler<UserDefaultsDataHandler>.Instance.GetUserDataString(key);
    }

    public static void SetStringToUserDefaults(string value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value);
    }

    public static bool BoolFromUserDefaults(string key)
    {
        return ObjectConvert.toBool(DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key));
    }

    public static void SetBoolToUserDefaults(bool value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value);
    }

    /// <summary>
    /// A settings switch; on until it is turned off.
    /// </summary>
    public static bool getCustomSwitch(string key)
    {
        return ObjectConvert.toBool(DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key), true);
    }

    public static void setCustomSwitch(bool value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value);
    }

    public static object getCustomValue(string key, float defaultValue)
    {
        return DataHandler<UserDefaultsDataHandler>.Instance.GetUserData(key) ?? defaultValue;
    }

    public static void setCustomValue(float value, string key)
    {
        DataHandler<UserDefaultsDataHandler>.Instance.SetUserData(key, value);
    }
}

/// <summary>
/// The localisation table, res/config/localizable.json:
/// {"default": language, "strings": {key: {language: text}}}.
/// </summary>
public sealed class LocalizableDataHandler : ConfigHandler<LocalizableDataHandler>
{
    private string _defaultLanguage;
    private Dictionary<string, object> _strings;

    public string defaultLanguage
    {
        get
        {
            loadOnce();
            return _defaultLanguage;
        }
    }

    protected override void OnInit()
    {
        _configRelativeURL = "localizable.json";
    }

    protected override void OnLoadConfig(TextAsset textAsset)
    {
        base.OnLoadConfig(textAsset);
        _defaultLanguage = _config.stringValue("default", "zh");
        _strings = _config.dictionaryValue("strings");
    }

    private void loadOnce()
    {
        if (!configLoaded)
        {
            ReloadFairyLocalizable();
        }
    }

    /// <summary>
    /// Loads the table now (FairyGUI's texts read from it through Common).
    /// </summary>
    public void ReloadFairyLocalizable()
    {
        loadAsync = false;
        LoadConfig();
    }

    public string Localize(string key, string language)
    {
        loadOnce();
        return _strings.dictionaryValue(key).stringValue(language, key);
    }
}

/// <summary>
/// Formats dates in the current language. The game formats no dates, so a language change has
/// nothing to redo.
/// </summary>
public static class DateTimeFormatter
{
    public static void ChangeLanguage()
    {
    }
}
