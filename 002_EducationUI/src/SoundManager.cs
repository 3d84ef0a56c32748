/*
 * Wraps the ClockStone AudioController for music and sound effects. OnInit builds the controller
 * once from a prefab and keeps it across scenes. The static methods then mute, set the volume of,
 * play, pause and stop music or the SFX category. Switch and volume choices are stored as custom
 * settings, and configMusic, configSFX or configAll read them back and apply them, so a stored
 * change takes effect only when one of those runs.
 */
using UnityEngine;
using ClockStone;

///
/// 音频管理器
///
internal sealed class SoundManager : SingletonData<SoundManager>
{
    // 音频后缀名
    public const string kAudioFileSuffix = "ogg";
    // 音乐开关
    public const string kGameMusicSwitch = "GameMusicSwitch";
    // 音乐音量
    public const string kGameMusicVolume = "GameMusicVolume";
    // 音效开关
    public const string kGameSFXSwitch = "GameSFXSwitch";
    // 音效音量
    public const string kGameSFXVolume = "GameSFXVolume";

    // 默认音乐音量
    public const float kDefaultMusicVolume = 1f;
    // 默认音效音量
    public const float kDefaultSFXVolume = 1f;

    // 音乐分类
    public const string CategoryMusic = "Music";

    // 音效分类
    public const string CategorySFX = "SFX";

    protected override void OnInit ()
    {
        // The PropertyTestLog calls mark timing points between the steps.
        Common.PropertyTestLog("Profile SoundManager OnInit " );
        // 加载声音预制
        Transform prefab = SingletonData<FileUtils>.Instance.LoadFromFile<Transform>("AudioController.prefab");
        Common.PropertyTestLog("Profile SoundManager LoadFromFile " ); 
        // The instance, not the prefab, is what plays audio; it is hidden in the hierarchy and
        // activated explicitly.
        GameObject AudioControllerObj = Object.Instantiate(prefab).gameObject;
        Common.PropertyTestLog("Profile SoundManager Instantiate " ); 
        AudioControllerObj.hideFlags = HideFlags.HideInHierarchy;
        AudioControllerObj.SetActive(true);
        // Next the instance is kept across scene loads and given an AudioListener, which Unity
        // needs before any audio can be heard.
        Common.PropertyTestLog("Profile SoundManager SetActive " );  
        //切换场景时不销毁
        GameObject.DontDestroyOnLoad(AudioControllerObj);

        //添加立体音监听器
        AudioControllerObj.AddComponent<AudioListener>();
        Common.PropertyTestLog("Profile SoundManager AddComponent GetCategory " ); 
    }

    #region 配置

    /// <summary>
    /// 配置全部音频
    /// </summary>
    public void configAll()
    {
        // Applies both stored switches and volumes to the live controller.
        configMusic();
        configSFX();
    }

    /// <summary>
    /// 配置音乐
    /// </summary>
    public static void configMusic()
    {
        // A stored switch of true means music is on, so it is negated into the muted flag, and
        // setMusicMuted negates it again for EnableMusic.
        setMusicMuted(!getMusicSwitchSetting());
        setMusicVolume(getMusicVolumeSetting());
    }

    /// <summary>
    /// 配置音效
    /// </summary>
    public static void configSFX()
    {
        setSFXMuted(!getSFXSwitchSetting());
        setSFXVolume(getSFXVolumeSetting());
    }

    /// <summary>
    /// 通过组件配置声音
    /// </summary>
    /// <param name="go">要配置的游戏对象</param>
    public static void configWithComponent(GameObject go)
    {
        // Silently skips a null object, one without an AudioController, or a primary controller;
        // only additional controllers are synced.
        if (go == null) return;
        AudioController comp = go.GetComponent<AudioController>();
        if (comp == null) return;
        if (!comp.isAdditionalAudioController) return;

        bool value = getMusicSwitchSetting();
        // Only the on/off switches are copied; the stored volumes are not applied here.
        comp.musicEnabled = value;

        value = getSFXSwitchSetting();
        comp.soundMuted = !value;
    }
    #endregion

    public string getFileName(string fileName)
    {
        // Appends the ogg suffix: "battle" becomes "battle.ogg".
        return string.Format("{0}.{1}", fileName, kAudioFileSuffix);
    }

    /// <summary>
    /// 设置完音乐开关音量等参数后是否播放音乐
    /// </summary>
    /// <param name="audioId">音频id</param>
    public static void replayMusicAfterSetting(string audioId)
    {
        //如果当前没有正在播放的音乐，继续播放
        AudioObject music = AudioController.GetCurrentMusic();
        // Plays only when no music is current, so calling this after a settings change does not
        // restart a running track.
        if (!ObjectConvert.isNull(music)) return;

        playMusic(audioId);
    }

    /// <summary>
    /// 获取音频的秒数
    /// </summary>
    /// <param name="audioId">音频id</param>
    /// <param name="index">表示该音频id映射了多个音效文件的索引</param>
    /// <returns></returns>
    public static float getAudioLength(string audioId, int index = 0)
    {
        // There are no checks: an index past the item's sub-items throws, and index 0 reads the
        // length in seconds of the first clip.
        return AudioController.GetAudioItem(audioId).subItems[index].Clip.length;
    }

    #region 音乐
    /// <summary>
    /// 设置是否静音
    /// </summary>
    /// <param name="muted">是否静音</param>
    public static void setMusicMuted(bool muted)
    {
        AudioController.EnableMusic(!muted);
    }

    /// <summary>
    /// 设置音乐音量
    /// </summary>
    /// <param name="volume">音乐音量0~1</param>
    public static void setMusicVolume(float volume)
    {
        // Volume is set per category, so SFX is left untouched.
        AudioController.SetCategoryVolume(CategoryMusic, volume);
    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    /// <param name="audioId">音频id</param>
    /// <param name="volume">音量0~1</param>
    /// <param name="delay">播放延迟</param>
	public static AudioObject playMusic(string audioId, float volume = 1.0f, float delay = 0.0f)
    {
        // A null from PlayMusic means nothing was played, and null is passed back to the caller.
        AudioObject item = AudioController.PlayMusic(audioId, volume, delay);
        //不播放
        if (item == null) return null;

        // Logs every sub-item clip of the item that was played.
        foreach (AudioSubItem itemsub in item.audioItem.subItems)
        {
            Debug.Log("item.Clip: " + itemsub.Clip);
        }
        return item;
    }

    /// <summary>
    /// 暂停音乐
    /// </summary>
    public static void pauseMusic()
    {
        AudioController.PauseMusic();
    }

    /// <summary>
    /// 继续播放音乐
    /// </summary>
    public static void resumeMusic()
    {
        AudioController.UnpauseMusic();
    }

    /// <summary>
    /// 停止音乐
    /// </summary>
    public static void stopMusic()
    {
		// Returns early when DoesInstanceExist yields null, which skips the StopMusic call.
		if(SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == null)
			return;
        AudioController.StopMusic();
    }
    #endregion

    #region 声音特效
    /// <summary>
    /// 设置是否静音
    /// </summary>
    /// <param name="muted">是否静音</param>
    public static void setSFXMuted(bool muted)
    {
        AudioController.MuteSound(muted);
        // FairyGUI's stage sound follows only the mute flag, at full volume or zero, and does not
        // follow the SFX volume setting.
        FairyGUI.Stage.inst.soundVolume = muted ? 0 : 1;
    }

    /// <summary>
    /// 设置音效音量
    /// </summary>
    /// <param name="volume">音效音量0~1</param>
    public static void setSFXVolume(float volume)
    {
        AudioController.SetCategoryVolume(CategorySFX, volume);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="audioId">音频id</param>
    /// <param name="volume">音量0~1</param>
    public static AudioObject playSFX(string audioId, float volume = 1.0f)
    {
        // Returns whatever AudioController.Play returns, without the null handling that playMusic
        // has.
        return AudioController.Play(audioId, volume);
    }

    /// <summary>
    /// 停止音效
    /// </summary>
    public static void stopSFX(string audioId)
    {
		if(SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == null)
			return;

        // Stops a single audio id, while the parameterless stopSFX stops the whole SFX category;
        // both share the same early return.
        AudioController.Stop(audioId);
    }

    /// <summary>
    /// 暂停音效
    /// </summary>
    public static void pauseSFX()
    {
        // Unlike the stop methods, pause and resume have no instance check.
        AudioController.PauseCategory(CategorySFX);
    }

    /// <summary>
    /// 继续播放音效
    /// </summary>
    public static void resumeSFX()
    {
        AudioController.UnpauseCategory(CategorySFX);
    }

    /// <summary>
    /// 停止全部音效
    /// </summary>
    public static void stopSFX()
    {
		if(SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == null)
			return;
        AudioController.StopCategory(CategorySFX);
    }
    #endregion

    #region 自定义配置
    //获取音乐开关设置
    public static bool getMusicSwitchSetting()
    {
        return Common.getCustomSwitch(kGameMusicSwitch);
    }

    //获取音乐音量设置
    public static float getMusicVolumeSetting()
    {
        // The stored value is converted to float, with kDefaultMusicVolume (1) passed as the
        // fallback.
        return ObjectConvert.toFloat(Common.getCustomValue(kGameMusicVolume, kDefaultMusicVolume));
    }

    //获取音效开关设置
    public static bool getSFXSwitchSetting()
    {
        return Common.getCustomSwitch(kGameSFXSwitch);
    }

    //获取音效音量设置
    public static float getSFXVolumeSetting()
    {
        // Uses the same conversion and fallback of 1 as the music volume.
        return ObjectConvert.toFloat(Common.getCustomValue(kGameSFXVolume, kDefaultSFXVolume));
    }

    //设置音乐开关
    public static void setMusicSwitchSetting(bool value)
    {
        // Only stores the value; music does not change until configMusic reads it back.
        Common.setCustomSwitch(value, kGameMusicSwitch);
    }

    //设置音乐音量
    public static void setMusicVolumeSetting(float volume)
    {
        Common.setCustomValue(volume, kGameMusicVolume);
    }

    //设置音效开关
    public static void setSFXSwitchSetting(bool value)
    {
        Common.setCustomSwitch(value, kGameSFXSwitch);
    }

    //设置音效音量
    public static void setSFXVolumeSetting(float volume)
    {
        // Only stores the value; configSFX applies it.
        Common.setCustomValue(volume, kGameSFXVolume);
    }

    #endregion
}
