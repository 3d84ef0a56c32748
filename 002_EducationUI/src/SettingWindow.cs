/*
 * Builds the settings popup from the SettingUI package. It finds the children by name and casts
 * them to the SettingUI classes, so SettingUIBinder.BindAll must have run first. OnInit wires the
 * handlers, centres the window and calls reload. Each handler first changes the stored setting,
 * then calls reload to rebuild every label and control from the stored values, so the popup never
 * keeps its own copy of the state. Restore goes to the billing SDK, and its callback reports the
 * result as a notice.
 */
using FairyGUI;
using SettingUI;

/// <summary>
/// The settings popup (SettingUI.SettingNode): language, music switch, restore purchases, close.
/// </summary>
public class SettingWindow : PopupWindow
{
    private GTextField _titleLabel;
    private GTextField _languageLabel;
    private LanguageComboBoxNode _languageBox;
    private MusicComboBoxButton _musicButton;
    private RestoreButton _restoreButton;

    protected override void OnInit()
    {
        CacheManager.AddPackage("SettingUI");
        // A child missing or of another type makes its cast below fail. GetChild looks children up
        // by name, not position.
        GComponent node = (GComponent)UIPackage.CreateObject("SettingUI", "SettingNode");
        _titleLabel = (GTextField)node.GetChild("titleLabel");
        _languageLabel = (GTextField)node.GetChild("languageLabel");
        _languageBox = (LanguageComboBoxNode)node.GetChild("languageBox");
        _musicButton = (MusicComboBoxButton)node.GetChild("musicButton");
        _restoreButton = (RestoreButton)node.GetChild("restoreButton");
        _languageBox.onChanged.Add(languageChangedEvent);
        _musicButton.onClick.Add(musicBtnEvent);
        _restoreButton.onClick.Add(restoreBtnEvent);
        node.GetChild("closeButton").onClick.Add(() => CloseWindowDoEvent(null));
        contentPane = node;
        Center();
        reload();
    }

    /// <summary>
    /// Shows the current settings in the current language.
    /// </summary>
    private void reload()
    {
        _titleLabel.text = Common.LocalizedStringForKey("Settings");
        _languageLabel.text = Common.LocalizedStringForKey("Language");
        _languageBox.value = Common.GetCurrentLanguage();
        bool musicOn = SoundManager.getMusicSwitchSetting();
        _musicButton.selected = musicOn;
        _musicButton.titleLabel.text = Common.LocalizedStringForKey(musicOn ? "Music On" : "Music Off");
        _restoreButton.title = Common.LocalizedStringForKey("Restore Purchases");
    }

    private void languageChangedEvent()
    {
        // Choosing the language already in use does nothing, which spares a full data reload.
        if (_languageBox.value == Common.GetCurrentLanguage())
        {
            return;
        }
        // The order matters. The language is stored first, then ModuleManager reloads the
        // language-dependent data, and only then does reload relabel the controls in the new
        // language.
        Common.SetCurrentLanguage(_languageBox.value);
        ConfigHandler<ModuleManager>.Instance.ChangeLanguage();
        reload();
    }

    private void musicBtnEvent()
    {
        // The toggle reads the stored switch, not the button state. The music is reconfigured from
        // the new value, and EducationBGM restarts only when music is turned on.
        bool musicOn = !SoundManager.getMusicSwitchSetting();
        SoundManager.setMusicSwitchSetting(musicOn);
        SoundManager.configMusic();
        if (musicOn)
        {
            SoundManager.replayMusicAfterSetting("EducationBGM");
        }
        reload();
    }

    /// <summary>
    /// Asks the billing SDK: on success (code 0) it has no owned purchase to hand back, so nothing
    /// is restored; otherwise the SDK's error is shown.
    /// </summary>
    private void restoreBtnEvent()
    {
        LightGameSDK.GetSDK().QueryPaySupport(1, new RestoreCallback());
    }

    private class RestoreCallback : ILGPaySupportCallback
    {
        public void OnResponse(int code, string msg)
        {
            UnityEngine.Debug.Log("restore purchases: " + code + " " + msg);
            // The SDK's raw code and message are logged before the localized notice is shown.
            Global.Instance.showNoticeInformationNodeByString(code == 0 ? Common.LocalizedStringForKey("Nothing to restore") : string.Format(Common.LocalizedStringForKey("Restore failed: {0}"), msg));
        }

        public void iOSIsCanPayResult(LightIsCanPayResultInfo info)
        {
            // The iOS result goes through OnResponse with its error code and message, so both
            // platforms show the same notice.
            OnResponse(info.ErrorCode, info.ErrorMessage);
        }
    }
}
