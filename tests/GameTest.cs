using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a fresh engine, input, Steam client and data folder, and the boot scenes registered.
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;

    protected GameTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Application.SetPersistentDataPath(dataPath);
        Steamworks.SteamStandIn.Reset();
        Rewired.ReInput.ResetStandIn();
        EngineLoop.ClearScenes();
        EngineLoop.Reset();
        Scenes.Register();
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    // Boots the game as the program does, up to the first scene with the save loaded.
    protected void Boot()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.BOOT);
        Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == (int)Platform.SceneIndex.FLAGS_INITIAL_STARTUP, 10f));
    }
}
