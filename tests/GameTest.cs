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

    /// <summary>Forgets the world and the game's singletons, as a new process would.</summary>
    protected static void Restart()
    {
        EngineHost.Reset();
        foreach (Type type in typeof(CCNode).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition) continue;
            for (Type t = type.BaseType; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(SingletonData<>))
                    t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
    }

    protected static void Frames(int count) => EngineHost.Run(count);

    public virtual void Dispose()
    {
        Assert.Empty(EngineHost.Exceptions);
        EngineHost.Reset();
        Directory.Delete(DataPath, true);
    }
}
