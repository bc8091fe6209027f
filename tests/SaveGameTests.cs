/*
 * Checks SaveGame persistence across restarts: values saved in one run and read in the next, old
 * PlayerPrefs moved into the save file on first start, and DeleteSave clearing the file, the keys
 * and PlayerPrefs. It also checks that start-up survives a damaged file or a Steam init failure.
 * The save file sits under SteamCloud in the test data path, and Restart reads it back as a new
 * run.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveGameTests : GameTest
{
    string SaveFile { get { return Path.Combine(dataPath, "SteamCloud", "SaveGame.dat"); } }

    [Fact]
    public void ValuesSavedInOneRunAreReadBackInTheNext()
    {
        Boot();
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_CAR, 3);
        SaveGame.SetFloat("float key", 2.5f);
        SaveGame.SetString("string key", "text");
        for (int i = 0; i < 100; i++) SaveGame.SetInt("key " + i, i);
        SaveGame.Save();
        // A final '>' shows the written XML ends with a closing tag, even with the 100 extra keys
        // in it.
        Assert.Equal((byte)'>', File.ReadAllBytes(SaveFile)[^1]);

        Restart();

        Assert.Equal(3, SaveGame.GetInt(PlayerPrefsConstants.SELECTED_CAR));
        Assert.Equal(2.5f, SaveGame.GetFloat("float key"));
        Assert.Equal("text", SaveGame.GetString("string key"));
    }

    [Fact]
    public void FirstStartConvertsOldPlayerPrefsIntoTheSaveFile()
    {
        // The PlayerPrefs are set before the first Boot; DeleteAll before Restart makes the values
        // readable only from the save file.
        PlayerPrefs.SetInt(PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, 3);
        PlayerPrefs.SetInt(PlayerPrefsConstants.WORLD_2_IS_UNLOCKED, 1);
        PlayerPrefs.Save();

        Boot();
        PlayerPrefs.DeleteAll();
        Restart();

        Assert.True(File.Exists(SaveFile));
        // The default of 10 comes back only if the key is missing, so reading 3 proves the move;
        // the unset world 3 key reads 0.
        Assert.Equal(3, SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, 10));
        Assert.Equal(1, SaveGame.GetInt(PlayerPrefsConstants.WORLD_2_IS_UNLOCKED));
        Assert.Equal(0, SaveGame.GetInt(PlayerPrefsConstants.WORLD_3_IS_UNLOCKED));
    }

    [Fact]
    public void DeleteSaveClearsTheFileTheKeysAndPlayerPrefs()
    {
        Boot();
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_CAR, 3);
        SaveGame.Save();
        // SELECTED_COLOR exists only in PlayerPrefs, yet after DeleteSave it must also read 0.
        PlayerPrefs.SetInt(PlayerPrefsConstants.SELECTED_COLOR, 2);

        SaveGame.DeleteSave();

        Assert.False(File.Exists(SaveFile));
        Assert.Equal(0, SaveGame.GetInt(PlayerPrefsConstants.SELECTED_CAR));
        Assert.Equal(0, SaveGame.GetInt(PlayerPrefsConstants.SELECTED_COLOR));
    }

    [Fact]
    public void GameStillStartsWithADamagedSaveFile()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
        // Truncated XML: boot must log the load error and still activate the singletons.
        File.WriteAllText(SaveFile, "<ArrayOfKeyValuePairSerializeable><broken");

        Boot();

        Assert.Contains(Debug.Lines, l => l.Contains("Error loading xml stream from save file"));
        Assert.True(GameObject.Find("singletons").activeInHierarchy);
    }

    [Fact]
    public void SteamInitFailureReachesThePlayerAndTheGameStillStarts()
    {
        // With the client not running, Steam init fails, the save game stays unloaded and the
        // player sees the warning text.
        Steamworks.SteamStandIn.ClientRunning = false;

        Boot();

        Assert.False(Platform.Get().IsSaveGameLoaded());
        Assert.Equal("Warning: Steam init failed. Game progress won't be saved.", GameObject.Find("GameMessageDisplay/Text").GetComponent<UnityEngine.UI.Text>().text);
    }
}
