using ClockStone;

/// <summary>
/// The name the game's callers use for SoundManager. Each call first makes sure the sound system
/// is up (SoundManager builds the AudioController, then the saved switches and volumes are applied).
/// </summary>
internal static class GameSoundManager
{
    private static SoundManager _configured;

    private static void ensure()
    {
        SoundManager sound = SingletonData<SoundManager>.Instance;
        if (sound != _configured)
        {
            _configured = sound;
            sound.configAll();
        }
    }

    public static AudioObject playMusic(string audioId, float volume = 1.0f, float delay = 0.0f)
    {
        ensure();
        return SoundManager.playMusic(audioId, volume, delay);
    }

    public static void stopMusic()
    {
        ensure();
        SoundManager.stopMusic();
    }

    public static AudioObject playSFX(string audioId, float volume = 1.0f)
    {
        ensure();
        return SoundManager.playSFX(audioId, volume);
    }
}
