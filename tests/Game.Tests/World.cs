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
    // keepServer: the same server goes on, as for a new login after the client restarts.
    public static string Fresh(bool keepServer = false)
    {
        // The managers are plain singletons that listen for events: the previous test's game is
        // logged out first, as the program does, so they drop their listeners.
        if (GameModuleManager.GetInstance() != null)
        {
            GameModuleManager.GetInstance().Clear();
        }
        // The socket layer is closed as the engine closes it, so the commands it still waits on hold
        // no wait layer open in the next test.
        UnityEngine.Object.DestroyImmediate(SocketManager.GetInstance().gameObject);
        // The rest of its scene goes as the engine unloads it: OnDestroy drops the panels' listeners.
        foreach (GameObject root in new System.Collections.Generic.List<GameObject>(EngineHost.Roots))
        {
            UnityEngine.Object.DestroyImmediate(root);
        }
        EngineHost.Reset();
        if (!keepServer)
        {
            Server.Stop();
        }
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

    // At least max frames, and on up to 20 s while the machine is slow to bring the server's answer.
    public static bool FramesUntil(Func<bool> done, int max = 400)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; !done() && (i < max || clock.ElapsedMilliseconds < 20000); i++)
        {
            EngineHost.RunFrame(0.05f);
            System.Threading.Thread.Sleep(2);
        }
        return done();
    }
}
