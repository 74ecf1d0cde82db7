using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine world with its own data folder, and a frame loop for the tests.
/// </summary>
public static class World
{
    public static string Fresh()
    {
        EngineHost.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        EngineHost.PersistentDataPath = dir;
        return dir;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineHost.RunFrame(0.05f);
        }
    }

    public static bool FramesUntil(Func<bool> done, int max = 400)
    {
        for (int i = 0; i < max && !done(); i++)
        {
            EngineHost.RunFrame(0.05f);
            System.Threading.Thread.Sleep(2);
        }
        return done();
    }
}
