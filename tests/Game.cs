// What the tests share: a fresh game in its own data folder, driven through the host's scenes.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>A new data folder for one test.</summary>
    public static string NewData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Starts the game as a user would, on a platform (Android by default).</summary>
    public static Runner Start(string data = null, RuntimePlatform platform = RuntimePlatform.Android, bool online = true)
    {
        Application.platform = platform;
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        return new Runner(data ?? NewData());
    }

    /// <summary>First launch, CONTINUE, and the intro showing.</summary>
    public static Runner ToIntro(string data = null)
    {
        Runner r = Start(data);
        r.Wait(0.5f);
        if (r.Find("CONTINUE") != null) r.Tap("CONTINUE");
        r.Wait(1f);
        return r;
    }
}
