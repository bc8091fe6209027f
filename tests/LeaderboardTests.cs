/*
 * Drives the driftkhana event and the main menu through the leaderboard and ghost paths, then
 * checks what reaches the Steam board and the screens. Entries are seeded with SteamStandIn before
 * LoadEvent, and failures come from FailLookupOf, FailNext or a directory placed where the replay
 * file goes. Each test ends by checking the log for exceptions. Ghost finds the car that is not
 * the player's, and Shown reads the pre-game ghost icons.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LeaderboardTests : LeaderboardEventTest
{
    [Fact]
    public void LeaderboardUploadAtGameOverKeepsBestWithCarDetailAndReplay()
    {
        BootForEvent(car: 0);
        LoadEvent();
        PlayEvent(5000);

        // One run at 5000 points must store 5000, car index 0 as the only detail, and a replay of
        // this event.
        Assert.True(SteamStandIn.GetLeaderboardEntry(BOARD, Me, out LeaderboardEntry_t entry, out int[] details, out byte[] replay));
        Assert.Equal(5000, entry.m_nScore);
        Assert.Equal(new[] { 0 }, details);
        ReplayManager.ReplayData data = ReplayManager.GetReplayDataFromCompressedBuffer(replay);
        Assert.Equal(LeaderboardScene.EVENT_NAME, data.levelName);
        Assert.True(data.keys.Count > 5);
        // Holds because PlayEvent pushed the car along +z while it was recording.
        Assert.True(data.keys.Last().position.z > data.keys.First().position.z);
        Assert.Contains("Replay attached to highscore.", Debug.Lines);
        LeaderboardScreenUpdater board = LeaderboardScreenUpdater.Instance(false);
        // With only the player's entry, rank and board count are both 1.
        Assert.Equal(1, board.GetRank((Leaderboard)5));
        Assert.Equal(1, board.GetLeaderboardCount((Leaderboard)5));
        AssertNoExceptions();
    }

    [Fact]
    public void LeaderboardLowerScoreOnRetryKeepsBestEntryAndItsReplay()
    {
        BootForEvent(car: 0);
        LoadEvent();
        PlayEvent(5000);
        SteamStandIn.GetLeaderboardEntry(BOARD, Me, out _, out _, out byte[] best);
        // Car 2 is picked before the retry, so a replaced entry would show detail 2 instead of 0.
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_CAR, 2);
        PreGame().Play(); // Retry reloads the event and starts at once
        Assert.True(EngineLoop.RunUntil(() => GameStates.currentState == GameStates.CURRENT_STATE.RUNNING && PreGame() != null, 10f));
        EngineLoop.Run(1f);
        // 4000 is below the stored 5000, so the board must keep the first entry.
        GameEntryPoint.levelManager.pointsManager.totalPoints = 4000;
        ((GymkhanaLevelManager)GameEntryPoint.levelManager).currentLevelDuration = 200f;
        EngineLoop.Run(3f);

        SteamStandIn.GetLeaderboardEntry(BOARD, Me, out LeaderboardEntry_t entry, out int[] details, out byte[] replay);
        Assert.Equal(5000, entry.m_nScore);
        Assert.Equal(new[] { 0 }, details);
        // The replay bytes match the first run's exactly, and the attach message appears only once
        // across both runs.
        Assert.Equal(best, replay);
        Assert.Single(Debug.Lines, "Replay attached to highscore.");
        AssertNoExceptions();
    }

    [Fact]
    public void LeaderboardScreenFillsRowsPerFilterAndShowsLoadingAndErrors()
    {
        SteamStandIn.FailLookupOf = BOARD; // the board's first handle lookup fails
        BootForEvent();
        ulong ann = SteamStandIn.AddUser("Ann", true);
        // Ann 9000 with a replay, Bob 7000 without, the player 3000, so the player's pre-game rank
        // reads # 3.
        SteamStandIn.AddLeaderboardEntry(BOARD, ann, 9000, new[] { 2 }, Replay(2));
        SteamStandIn.AddLeaderboardEntry(BOARD, SteamStandIn.AddUser("Bob", false), 7000, new[] { 1 });
        SteamStandIn.AddLeaderboardEntry(BOARD, Me, 3000, new[] { 0 });
        LoadEvent();
        Assert.Equal("# 3", GameObject.Find("PreGame").transform.Find("ScoreInfo/Rank/Value").GetComponent<UnityEngine.UI.Text>().text);
        LeaderboardScreenUpdater board = LeaderboardScreenUpdater.Instance(false);
        Assert.Equal(3, board.GetLeaderboardCount((Leaderboard)5));

        // loading... shows until the request answers; within 0.2 seconds the status panel is
        // hidden again.
        board.OnEnterScreen();
        Assert.Equal("loading...", LeaderboardScene.Status());
        EngineLoop.Run(0.2f);
        Assert.Null(LeaderboardScene.Status());
        // A score of 9000 is shown as 9,000 pts; row 4, past the three entries, shows -.
        Assert.Equal(new[] { "1", "Ann", "Das", "9,000 pts" }, new[] { "Rank", "Name", "Car", "Score" }.Select(c => LeaderboardScene.Cell(1, c).text));
        Assert.True(LeaderboardScene.ReplayShown(1));
        Assert.Equal("Bob", LeaderboardScene.Cell(2, "Name").text);
        Assert.False(LeaderboardScene.ReplayShown(2));
        Assert.Equal("-", LeaderboardScene.Cell(4, "Name").text);

        FilterOptions filter = Object.FindObjectOfType<FilterOptions>();
        filter.Next(); // Friends: Ann and the player
        EngineLoop.Run(0.2f);
        // Bob drops out, so the player moves to row 2 and row 3 is empty.
        Assert.Equal("Player", LeaderboardScene.Cell(2, "Name").text);
        Assert.Equal("-", LeaderboardScene.Cell(3, "Name").text);

        // FailNext makes the next request fail; the status shows the error text, a line break and
        // the reason.
        SteamStandIn.FailNext = true;
        filter.Next(); // Top 8, failing
        EngineLoop.Run(0.2f);
        Assert.Equal("error retrieving leaderboard: \nNetwork error", LeaderboardScene.Status());
        AssertNoExceptions();
    }

    static GameObject Ghost()
    {
        // Any AxisCarController object other than the player's car; null while no ghost has
        // spawned.
        return Object.FindObjectsOfType<AxisCarController>().Select(c => c.gameObject).FirstOrDefault(o => o != GameEntryPoint.levelManager.playerManager.PlayerObject);
    }

    static bool Shown(string icon)
    {
        // True when the named ghost icon's Image is enabled.
        return GameObject.Find("PreGame").transform.Find("Ghost/" + icon).GetComponent<UnityEngine.UI.Image>().enabled;
    }

    [Fact]
    public void LeaderboardGhostOfOwnBestRacesBesideThePlayer()
    {
        BootForEvent(car: 0);
        // The player's own 3000 entry carries a car-2 replay for the Personal filter to fetch.
        SteamStandIn.AddLeaderboardEntry(BOARD, Me, 3000, new[] { 2 }, Replay(2));
        LoadEvent();
        Object.FindObjectOfType<GhostFilterOptions>().Next(); // "Personal"
        EngineLoop.Step();
        // One step after the change the downloading icon is on; after 0.3 seconds the filter is
        // saved as 1, the OnlyMe data is held and the icon is off.
        Assert.True(Shown("PreDownloading"));
        EngineLoop.Run(0.3f);
        Assert.Equal(1, SaveGame.GetInt(PlayerPrefsConstants.SELECTED_GHOST_FILTER, 0));
        Assert.True(ReplayManager.Instance().HasGhostReplayData((Leaderboard)5, LeaderboardTypes.GhostCarFilterType.OnlyMe));
        Assert.False(Shown("PreDownloading"));
        // No ghost car exists before Play.
        Assert.Null(Ghost());

        PreGame().Play();
        Assert.True(EngineLoop.RunUntil(() => GameStates.currentState == GameStates.CURRENT_STATE.RUNNING, 10f));
        EngineLoop.Run(1f);
        GameObject ghost = Ghost();
        // The replay's car index 2 spawns the Player_E30 prefab, kinematic and with its
        // Information child hidden.
        Assert.StartsWith("Player_E30", ghost.name);
        Assert.True(ghost.GetComponent<Rigidbody>().isKinematic);
        Assert.False(ghost.transform.Find("Information").gameObject.activeSelf);
        Assert.InRange(ghost.transform.position.x, 14f, 30f); // keys run along +x from 10, one a tenth of a second
        Assert.Equal(ReplayManager.ReplayState.Recording, ReplayManager.Instance().CurrentState);
        GameEntryPoint.levelManager.pointsManager.totalPoints = 5000; // a new best, whose replay fails to attach
        ((GymkhanaLevelManager)GameEntryPoint.levelManager).currentLevelDuration = 200f;
        // Once replays/replay.bin exists in remote storage, the next Steam call is made to fail
        // and the game logs k_EResultNone.
        Assert.True(EngineLoop.RunUntil(() => SteamRemoteStorage.FileExists("replays/replay.bin"), 5f));
        SteamStandIn.FailNext = true;
        EngineLoop.Run(0.5f);
        Assert.Contains("Ghost upload failed:k_EResultNone", Debug.Lines);
        AssertNoExceptions();
    }

    [Fact]
    public void LeaderboardGhostFromFriendsSkipsStrangersAndMissingReplayShowsFailure()
    {
        BootForEvent();
        // Bob, not a friend, has the higher score but no replay; Ann, a friend, has one.
        SteamStandIn.AddLeaderboardEntry(BOARD, SteamStandIn.AddUser("Bob", false), 9000, new[] { 0 });
        SteamStandIn.AddLeaderboardEntry(BOARD, SteamStandIn.AddUser("Ann", true), 6000, new[] { 2 }, Replay(2));
        LoadEvent();
        PreGame().PrevGhostFilter(); // from None round to Friends
        EngineLoop.Run(0.3f);
        Assert.True(ReplayManager.Instance().HasGhostReplayData((Leaderboard)5, LeaderboardTypes.GhostCarFilterType.Friends));
        Assert.False(Shown("PreDownloading"));

        PreGame().PrevGhostFilter(); // Global: Bob's best has no replay
        EngineLoop.Run(0.3f);
        // The failure icon replaces the downloading one, and Play then starts with no ghost.
        Assert.True(Shown("PreFailed"));
        Assert.False(Shown("PreDownloading"));
        Assert.Contains("Couldn't load ghost: No replay data.", Debug.Lines);
        PreGame().Play();
        Assert.True(EngineLoop.RunUntil(() => GameStates.currentState == GameStates.CURRENT_STATE.RUNNING, 10f));
        EngineLoop.Run(0.5f);
        Assert.Null(Ghost());
        Directory.CreateDirectory(Path.Combine(dataPath, "SteamCloud/replays/replay.bin")); // the replay file can't be written
        GameEntryPoint.levelManager.pointsManager.totalPoints = 5000;
        ((GymkhanaLevelManager)GameEntryPoint.levelManager).currentLevelDuration = 200f;
        EngineLoop.Run(1f);
        Assert.Contains("Ghost upload failed:Couldn't write replay file.", Debug.Lines);
        AssertNoExceptions();
    }

    [Fact]
    public void LeaderboardOfTheEventPickedInTheMenuList()
    {
        Boot();
        LeaderboardScene.Register();
        // Entries go on three boards, so the rows shown tell which board the screen read.
        SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 5); // the last event played
        SteamStandIn.AddLeaderboardEntry(BOARD, SteamStandIn.AddUser("Zed", false), 900, new[] { 1 });
        SteamStandIn.AddLeaderboardEntry("Drift_Tutorial_1", SteamStandIn.AddUser("Ann", false), 700, new[] { 3 });
        SteamStandIn.AddLeaderboardEntry("Drift_Tutorial_2", SteamStandIn.AddUser("Cy", false), 800, new[] { 4 });
        SceneManager.LoadScene(LeaderboardScene.MAIN_MENU);
        EngineLoop.Run(0.2f);
        FilterOptions filter = Object.FindObjectOfType<FilterOptions>();
        filter.Next();
        filter.Next(); // Top 8
        EngineLoop.Run(0.3f);
        LeaderboardScreenUpdater.Instance(false).OnEnterScreen(); // the list opens on the first tutorial
        EngineLoop.Run(0.3f);
        Assert.Equal("Ann", LeaderboardScene.Cell(1, "Name").text);

        LeaderboardSelectOptions select = Object.FindObjectOfType<LeaderboardSelectOptions>();
        // Next moves the list to the second tutorial, whose label is the localized txt_acai_loop
        // text and whose board holds Cy.
        select.Next(); // second tutorial
        Assert.Equal(Localization.getString("txt_acai_loop"), select.parentGameobject.transform.Find("Selected/Label").GetComponent<TMPro.TextMeshPro>().text);
        LeaderboardScreenUpdater.Instance(false).OnEnterScreen();
        EngineLoop.Run(0.3f);
        Assert.Equal("Cy", LeaderboardScene.Cell(1, "Name").text);
        AssertNoExceptions();
    }
}
