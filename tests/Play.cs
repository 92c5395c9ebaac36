// Test helpers: each test starts from nothing (the engine's objects, clock and tables, a fresh PlayerPrefs folder),
// registers the example's scene and prefab tables, and runs frames until what it waits for holds.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataFolder);
        Engine.Reset();
        Scenes.Register();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(dataFolder, true); } catch (IOException) { }
    }

    protected const float FrameTime = 0.02f;

    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += FrameTime) Engine.Frame(FrameTime);
    }

    protected static void RunUntil(Func<bool> done, float maxSeconds = 10f)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < maxSeconds, "timed out");
            Engine.Frame(FrameTime);
            System.Threading.Thread.Sleep(1);
        }
    }

    protected static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
