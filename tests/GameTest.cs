using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with its own data folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Reset();
        Engine.persistentDataPath = dataPath;
        Engine.resourcesPath = Program.FindResources();
        Registry.ClearCache();
        PhotonServer.Reset();
        Time.timeScale = 1;
    }

    /// <summary>
    /// A restart of the game: the objects and caches go, the saved files stay.
    /// </summary>
    protected void Restart()
    {
        Engine.Reset();
        Registry.ClearCache();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
