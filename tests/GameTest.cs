using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts in an empty world (no objects, scenes or game singletons)
/// with its own data folder, and steps frames as the player does.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath;

    protected GameTest()
    {
        DataPath = Directory.CreateTempSubdirectory("game-test").FullName;
        Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, DataPath);
        Restart();
    }

    /// <summary>Forgets the world and the game's singletons, as a new process would: the lazy ones
    /// (SingletonData) are dropped, the eager ones (DataHandler, ConfigHandler) made anew.</summary>
    protected static void Restart()
    {
        EngineHost.Reset();
        foreach (Type type in typeof(CCNode).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition || type.IsAbstract) continue;
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (!t.IsGenericType) continue;
                Type definition = t.GetGenericTypeDefinition();
                FieldInfo instance = t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
                if (definition == typeof(SingletonData<>))
                    instance.SetValue(null, null);
                else if (definition == typeof(DataHandler<>) || definition == typeof(ConfigHandler<>))
                    instance.SetValue(null, Activator.CreateInstance(t.GetGenericArguments()[0]));
            }
        }
        const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        foreach (string name in new[] { "_instance", "OnPause", "OnFocus" })
            typeof(Global).GetField(name, Static).SetValue(null, null);
        EducationUI.EducationNode.Instance = null;
        typeof(GameLib.NotificationCenter.NotificationCenter).GetProperty("Default", Static)
            .SetValue(null, Activator.CreateInstance(typeof(GameLib.NotificationCenter.NotificationCenter), true));
        LightGameSDKHost.Reset();
        AppsFlyer.Reset();
        Firebase.Analytics.FirebaseAnalytics.Reset();
        BuglyAgent.Reset();
        ApmAgent.Reset();
    }

    protected static void Frames(int count) => EngineHost.Run(count);

    public virtual void Dispose()
    {
        Assert.Empty(EngineHost.Exceptions);
        EngineHost.Reset();
        Directory.Delete(DataPath, true);
    }
}
