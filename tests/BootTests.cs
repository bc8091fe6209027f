/*
 * Boots the game, then checks what the first scene relies on: the save is loaded and logged, the
 * singletons object is active, the localization and audio singletons exist, and build scene 2 is
 * active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void EntryPointReachesFirstSceneWithSaveLoadedAndSingletonsActive()
    {
        Boot();

        Assert.True(Platform.Get().IsSaveGameLoaded());
        Assert.Contains("Finished loading save.", Debug.Lines);
        GameObject singletons = GameObject.Find("singletons");
        Assert.NotNull(singletons);
        Assert.True(singletons.activeInHierarchy);
        Assert.NotNull(Localization.i);
        Assert.NotNull(AudioSingleton.instance);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }
}
