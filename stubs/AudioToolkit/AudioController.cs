// Stand-in for ClockStone's Audio Toolkit (namespace ClockStone): AudioController, its categories
// and items (from the fields of the "AudioController.prefab" the game instantiates), AudioObject
// and SingletonMonoBehaviour. Nothing is heard. Each play is an AudioObject on a child object of
// the controller that keeps its volume, paused state and play time (unscaled) and ends after its
// clip's length unless its item loops. Music that is disabled stops and is not started.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ClockStone
{
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        static T s_Instance;

        /// <summary>The registered instance; null (and an error logged) when there is none.</summary>
        public static T Instance
        {
            get
            {
                if (s_Instance == null) Debug.LogError("No instance of " + typeof(T).Name + " available");
                return DoesInstanceExist();
            }
        }

        /// <summary>The registered instance, or null.</summary>
        public static T DoesInstanceExist() => s_Instance == null ? null : s_Instance;

        protected void RegisterInstance()
        {
            if (s_Instance == null) s_Instance = (T)this;
        }

        protected virtual void OnDestroy()
        {
            if (s_Instance == this) s_Instance = null;
        }
    }

    [Serializable]
    public class AudioCategory
    {
        public string Name;
        public float Volume = 1f;
        public AudioItem[] AudioItems = new AudioItem[0];
    }

    [Serializable]
    public class AudioItem
    {
        public enum LoopMode { DoNotLoop, LoopSubitem }

        public string Name;
        public LoopMode Loop;
        public float Volume = 1f;
        public AudioSubItem[] subItems = new AudioSubItem[0];
    }

    [Serializable]
    public class AudioSubItem
    {
        public AudioClip Clip;
    }

    public class AudioController : SingletonMonoBehaviour<AudioController>
    {
        public AudioCategory[] AudioCategories = new AudioCategory[0];
        /// <summary>An additional controller does not become the instance the static calls use.</summary>
        public bool isAdditionalAudioController;

        readonly List<AudioObject> m_Playing = new List<AudioObject>();
        AudioObject m_Music;
        bool m_MusicEnabled = true;

        public bool musicEnabled
        {
            get => m_MusicEnabled;
            set
            {
                m_MusicEnabled = value;
                if (!value) m_Music?.Stop();
            }
        }

        /// <summary>Muted sound (all but music) plays on at volume 0.</summary>
        public bool soundMuted { get; set; }

        void Awake()
        {
            if (!isAdditionalAudioController) RegisterInstance();
        }

        protected override void OnDestroy()
        {
            foreach (var o in m_Playing.ToArray()) o.Stop();
            base.OnDestroy();
        }

        public static AudioObject Play(string audioID, float volume, float delay = 0f, float startTime = 0f) =>
            Instance?.PlayItem(audioID, volume, delay, startTime, false);

        /// <summary>Stops the current music and plays this item as music; null when music is disabled.</summary>
        public static AudioObject PlayMusic(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
        {
            AudioController c = Instance;
            if (c == null || !c.m_MusicEnabled) return null;
            c.m_Music?.Stop();
            return c.m_Music = c.PlayItem(audioID, volume, delay, startTime, true);
        }

        public static AudioObject GetCurrentMusic() => DoesInstanceExist()?.m_Music;

        public static bool StopMusic() => Apply(GetCurrentMusic(), o => o.Stop());
        public static bool PauseMusic() => Apply(GetCurrentMusic(), o => o.Pause());
        public static bool UnpauseMusic() => Apply(GetCurrentMusic(), o => o.Unpause());

        public static void EnableMusic(bool b)
        {
            AudioController c = Instance;
            if (c != null) c.musicEnabled = b;
        }

        public static void MuteSound(bool b)
        {
            AudioController c = Instance;
            if (c != null) c.soundMuted = b;
        }

        public static AudioItem GetAudioItem(string audioID) => Instance?.FindItem(audioID, out _);

        public static void SetCategoryVolume(string name, float volume)
        {
            AudioCategory category = Instance?.FindCategory(name);
            if (category != null) category.Volume = volume;
        }

        public static float GetCategoryVolume(string name) => Instance?.FindCategory(name)?.Volume ?? 0f;

        /// <summary>Stops every playing object of this item; false when none was playing.</summary>
        public static bool Stop(string audioID) => ForEach(o => o.audioID == audioID, o => o.Stop());

        public static void PauseCategory(string categoryName) => ForEach(o => o.category.Name == categoryName, o => o.Pause());
        public static void UnpauseCategory(string categoryName) => ForEach(o => o.category.Name == categoryName, o => o.Unpause());
        public static void StopCategory(string categoryName) => ForEach(o => o.category.Name == categoryName, o => o.Stop());

        /// <summary>What is playing now, oldest first (paused objects only when asked).</summary>
        public static List<AudioObject> GetPlayingAudioObjects(bool includePausedAudio = false)
        {
            var list = new List<AudioObject>();
            AudioController c = DoesInstanceExist();
            if (c != null)
                foreach (var o in c.m_Playing)
                    if (includePausedAudio || !o.IsPaused()) list.Add(o);
            return list;
        }

        static bool Apply(AudioObject o, Action<AudioObject> action)
        {
            if (o == null) return false;
            action(o);
            return true;
        }

        static bool ForEach(Predicate<AudioObject> match, Action<AudioObject> action)
        {
            AudioController c = DoesInstanceExist();
            if (c == null) return false;
            var found = c.m_Playing.FindAll(match);
            foreach (var o in found) action(o);
            return found.Count > 0;
        }

        AudioCategory FindCategory(string name)
        {
            foreach (var category in AudioCategories)
                if (category.Name == name) return category;
            Debug.LogWarning("No audio category with name " + name);
            return null;
        }

        AudioItem FindItem(string audioID, out AudioCategory category)
        {
            foreach (var c in AudioCategories)
                foreach (var item in c.AudioItems)
                    if (item.Name == audioID)
                    {
                        category = c;
                        return item;
                    }
            Debug.LogWarning("Audio item with name '" + audioID + "' does not exist");
            category = null;
            return null;
        }

        AudioObject PlayItem(string audioID, float volume, float delay, float startTime, bool music)
        {
            AudioItem item = FindItem(audioID, out var category);
            if (item == null) return null;
            var go = new GameObject("AudioObject " + audioID);
            go.transform.SetParent(transform, false);
            AudioObject o = go.AddComponent<AudioObject>();
            o.Begin(this, audioID, item, category, volume, delay, startTime, music);
            m_Playing.Add(o);
            return o;
        }

        internal void Ended(AudioObject o)
        {
            m_Playing.Remove(o);
            if (m_Music == o) m_Music = null;
        }
    }

    public class AudioObject : MonoBehaviour
    {
        AudioController m_Controller;
        float m_Delay;
        bool m_Paused, m_Music, m_Stopped;

        public string audioID { get; private set; }
        public AudioItem audioItem { get; private set; }
        public AudioCategory category { get; private set; }
        /// <summary>The volume the play was asked for.</summary>
        public float volume { get; set; }
        /// <summary>Seconds played so far.</summary>
        public float audioTime { get; private set; }
        public AudioClip clip => audioItem.subItems.Length > 0 ? audioItem.subItems[0].Clip : null;

        /// <summary>volume x item volume x category volume; 0 for sound while sound is muted.</summary>
        public float volumeTotal => !m_Music && m_Controller.soundMuted ? 0f : volume * audioItem.Volume * category.Volume;

        public bool IsPaused() => m_Paused;

        internal void Begin(AudioController controller, string id, AudioItem item, AudioCategory cat, float vol, float delay, float startTime, bool music)
        {
            m_Controller = controller;
            audioID = id;
            audioItem = item;
            category = cat;
            volume = vol;
            m_Delay = delay;
            audioTime = startTime;
            m_Music = music;
        }

        public void Pause() => m_Paused = true;
        public void Unpause() => m_Paused = false;

        public void Stop()
        {
            if (m_Stopped) return;
            m_Stopped = true;
            m_Controller.Ended(this);
            Destroy(gameObject);
        }

        void Update()
        {
            if (m_Stopped || m_Paused) return;
            float dt = Time.unscaledDeltaTime;
            if (m_Delay > 0f)
            {
                m_Delay -= dt;
                if (m_Delay > 0f) return;
                dt = -m_Delay;
                m_Delay = 0f;
            }
            audioTime += dt;
            float length = clip != null ? clip.length : 0f;
            if (audioItem.Loop == AudioItem.LoopMode.DoNotLoop && audioTime >= length) Stop();
            else if (length > 0f) audioTime %= length;
        }
    }
}
