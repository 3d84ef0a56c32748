// Stand-in for Unity's player loop (UnityEngine). EngineHost is the host side that Unity itself
// would be: the host program (player/) or a test registers the scenes, loads one and steps frames.
// Per frame: Start for new behaviours, FixedUpdate, Update, LateUpdate, OnGUI, then the destroy
// queue and a pending scene load. Time advances by FrameStep each frame. An exception thrown by a
// message is logged and kept in Exceptions, and the loop goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameStep = 1f / 60f;
        public static readonly List<Exception> Exceptions = new List<Exception>();

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static int s_PendingScene = -1;
        static Scene s_Active = new Scene(-1, "");

        internal static Scene ActiveScene => s_Active;

        /// <summary>Adds a scene to the build list; its build index is its position.</summary>
        public static void RegisterScene(string name, Action build) => s_Scenes.Add((name, build));

        /// <summary>Forgets every object, scene and queued work, and restarts time (for tests).</summary>
        public static void Reset()
        {
            foreach (var go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (var c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_Scenes.Clear();
            Exceptions.Clear();
            s_PendingScene = -1;
            s_Active = new Scene(-1, "");
            Time.Reset();
            Application.isQuitting = false;
            Input.Reset();
            Physics2D.Reset();
            GUI.BeginPass();
            RenderTexture.active = null;
            AndroidDevice.Reset();
        }

        /// <summary>Loads a scene now and starts its behaviours, as the player does before its first frame.</summary>
        public static void LoadSceneNow(int buildIndex)
        {
            s_PendingScene = buildIndex;
            LoadPending();
            RunStarts();
        }

        public static void Step()
        {
            Time.Advance(FrameStep);
            RunStarts();
            // FixedUpdate runs exactly once per Step here, whereas Unity runs it zero or more
            // times per frame on its own fixed timestep.
            SendToStarted("FixedUpdate");
            RunStarts();
            SendToStarted("Update");
            SendToStarted("LateUpdate");
            GUI.BeginPass();
            SendToStarted("OnGUI");
            EndOfFrame();
            Input.EndFrame();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour, as the device does.</summary>
        public static void SendApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused);
        public static void SendApplicationFocus(bool focus) => Broadcast("OnApplicationFocus", focus);
        internal static void SendApplicationQuit() => Broadcast("OnApplicationQuit", null);

        static void Broadcast(string message, object arg)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.isActiveAndEnabled) Invoke(mb, message, arg);
        }

        static void SendToStarted(string message)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.isActiveAndEnabled) Invoke(mb, message);
        }

        static void RunStarts()
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Started && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Invoke(mb, "Start");
                }
        }

        static void EndOfFrame()
        {
            while (s_DestroyQueue.Count > 0)
            {
                var queued = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (var o in queued) DestroyNow(o);
            }
            LoadPending();
        }

        static void LoadPending()
        {
            if (s_PendingScene < 0) return;
            int index = s_PendingScene;
            s_PendingScene = -1;
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad && !go.m_IsAsset) DestroyNow(go);
            var entry = s_Scenes[index];
            s_Active = new Scene(index, entry.name);
            entry.build?.Invoke();
            SceneManager.RaiseLoaded(s_Active);
        }

        internal static void RequestLoad(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= s_Scenes.Count)
            {
                Debug.LogError($"Scene with build index {buildIndex} couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingScene = buildIndex;
        }

        internal static int SceneIndex(string name) => s_Scenes.FindIndex(s => s.name == name);

        internal static IEnumerable<GameObject> AllGameObjects() => s_Objects.ToArray();

        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            s_Behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Invoke(mb, "Awake");
            }
            if (mb.enabled && !mb.m_OnEnableDone && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableDone = true;
                Invoke(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableDone) return;
            mb.m_OnEnableDone = false;
            Invoke(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool nowEnabled)
        {
            if (nowEnabled) Activate(mb);
            else Deactivate(mb);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    if (nowActive) Activate(mb);
                    else Deactivate(mb);
                }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void ScheduleDestroy(Object o)
        {
            if (!s_DestroyQueue.Contains(o)) s_DestroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.m_Components.ToArray()) DestroyComponent(c);
                go.transform.SetParent(null, false);
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (o is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                o.m_Destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb);
                if (mb.m_Awoken) Invoke(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        internal static void Invoke(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), message);
            if (m == null) return;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Debug.LogException(e.InnerException);
            }
        }

        static readonly HashSet<string> s_OneParameter = new HashSet<string> { "OnApplicationPause", "OnApplicationFocus" };

        static MethodInfo Find(Type type, string message)
        {
            if (s_Methods.TryGetValue((type, message), out var found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // A message with its Unity parameter (OnApplicationPause(bool)) or none (Update());
                // an overload with the other count, such as Update(float), is not the message.
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == message && !m.IsGenericMethodDefinition && m.GetParameters().Length == (s_OneParameter.Contains(message) ? 1 : 0))
                    {
                        found = m;
                        break;
                    }
                if (found != null) break;
            }
            s_Methods[(type, message)] = found;
            return found;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Starts at 1/60 here, where Unity's default fixed timestep is 0.02 seconds. Advance then
        /// overwrites it every frame with deltaTime, so a value set by game code lasts only until
        /// the next Step.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 1f / 60f;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            // Unity keeps fixedDeltaTime as a separate setting that frames don't change. Here it
            // follows the scaled frame step: with FrameStep 1/60 and timeScale 0.5 it becomes
            // 1/120.
            fixedDeltaTime = deltaTime;
            time += deltaTime;
            // Advances by the simulated step rather than by wall-clock time as in Unity. For
            // example, Run(60) with FrameStep 1/60 adds exactly 1 second, however long the frames
            // really take.
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
            fixedDeltaTime = 1f / 60f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, and the warning, error and exception methods below write to
        /// standard error with a prefix. Unity instead sends all of these to its Console and player
        /// log.
        /// </summary>
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }

        public int buildIndex { get; }
        public string name { get; }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => EngineHost.ActiveScene;

        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(sceneBuildIndex);

        public static void LoadScene(string sceneName)
        {
            int index = EngineHost.SceneIndex(sceneName);
            if (index < 0) Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
            else EngineHost.RequestLoad(index);
        }

        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
    }
}
