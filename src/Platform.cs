using UnityEngine;

/// <summary>
/// Creates and holds the game's one platform service (Steam on this build).
/// </summary>
public static class Platform
{
    /// <summary>
    /// Build indices the boot code loads by name.
    /// </summary>
    public enum SceneIndex
    {
        FLAGS_INITIAL_STARTUP = 2
    }

    static IPlatform platform;

    /// <summary>
    /// Called once at boot: makes the persistent "Platform" object, then initialises Steam. Get() already
    /// returns it during Initialize, which converts old PlayerPrefs through the save game.
    /// </summary>
    public static void Create()
    {
        if (platform != null)
        {
            return;
        }

        GameObject platformObject = new GameObject("Platform");
        Object.DontDestroyOnLoad(platformObject);
        PlatformSteam steam = platformObject.AddComponent<PlatformSteam>();
        platform = steam;
        steam.Initialize(delegate (string message) { GameMessageDisplay.AddMessage(message); });
    }

    public static IPlatform Get()
    {
        return platform;
    }
}
