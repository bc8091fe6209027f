/*
 * Drives replay playback end to end through the engine loop. Each test boots the game, gets a
 * replay into ReplayManager (after playing the event, from a file on disk, or from a leaderboard
 * entry), and then steers it with Rewired buttons and axes, touch button states or key presses. It
 * checks time scale, progress, camera and overlay as it goes. Press and Touch hold an input across
 * engine steps and then release it, so each call leaves input at rest for the next action. Loads
 * are awaited with RunUntil and a timeout rather than a fixed number of steps, and each flow ends
 * with AssertNoExceptions.
 */
using System.IO;
using Rewired;
using Steamworks;
using Rewired.ComponentControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ReplayTests : LeaderboardEventTest
{
    /// <summary>
    /// Read through the level manager on every call, so it follows whichever player object the
    /// current level holds.
    /// </summary>
    static Transform Car()
    {
        return GameEntryPoint.levelManager.playerManager.PlayerObject.transform;
    }

    /// <summary>
    /// Visibility means the Canvas component is enabled, not that the object is active; Find
    /// returns null if ReplayOverlay is absent, so this throws in that case.
    /// </summary>
    static bool OverlayShown()
    {
        return GameObject.Find("ReplayOverlay").transform.Find("Canvas").GetComponent<Canvas>().enabled;
    }

    /// <summary>
    /// Holds the button down for one engine step and then released for one, so the game sees a
    /// single press and the release before the next action.
    /// </summary>
    static void Press(string action)
    {
        ReInput.players.GetPlayer(0).SetButton(action, true);
        EngineLoop.Step();
        ReInput.players.GetPlayer(0).SetButton(action, false);
        EngineLoop.Step();
    }

    /// <summary>
    /// The selector picks the button from the scene's TouchReplayControls; it stays Pressed for two
    /// steps, then Normal for one.
    /// </summary>
    static void Touch(System.Func<TouchReplayControls, TouchButton> button)
    {
        TouchButton b = button(Object.FindObjectOfType<TouchReplayControls>());
        b.interactionState = TouchInteractable.InteractionState.Pressed;
        EngineLoop.Step();
        EngineLoop.Step();
        b.interactionState = TouchInteractable.InteractionState.Normal;
        EngineLoop.Step();
    }

    [Fact]
    public void ReplayAfterEventPlaysBackWithControlsAndExits()
    {
        BootForEvent();
        LoadEvent();
        PlayEvent(5000);
        // The event just played supplies the replay that LoadReplay starts.
        Object.FindObjectOfType<PreGameNavigation>().LoadReplay();
        // Waits up to 10 s for both Playback state and a level manager, since the car and camera
        // checks below need the level in place.
        Assert.True(EngineLoop.RunUntil(() => ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback && GameEntryPoint.levelManager != null, 10f));
        Assert.NotNull(Camera.main.GetComponent<ReplayCamera>());
        Assert.True(OverlayShown());
        TouchReplayControls touch = Object.FindObjectOfType<TouchReplayControls>();
        touch.playPause = null; // left unassigned: the other touch controls still work
        // show is cleared as well, so hide and the other buttons are the ones exercised.
        touch.show = null;
        // Start position kept so the half-second run can show the camera moved forward in z.
        Vector3 camera = Camera.main.transform.position;
        EngineLoop.Run(0.5f);
        Assert.True(Camera.main.transform.position.z > camera.z); // follows the car
        float z = Car().position.z, progress = ReplayManager.Instance().CurrentReplayProgressPCT();
        Assert.True(z > 6f && progress > 0f);
        // The Progress bar's x scale must equal the progress fraction to two decimals, e.g.
        // progress 0.12 gives scale 0.12.
        Assert.Equal(progress, GameObject.Find("ReplayOverlay/Canvas/Progress").transform.localScale.x, 2);

        // Pausing sets Time.timeScale to 0, so the car's z must stay the same to one decimal over
        // 0.3 s.
        Press("PlayPause");
        Assert.Equal(0f, Time.timeScale);
        z = Car().position.z;
        EngineLoop.Run(0.3f);
        Assert.Equal(z, Car().position.z, 1);
        // The second press resumes play before fast-forward starts.
        Press("PlayPause");
        ReInput.players.GetPlayer(0).SetAxis("FastForward", 1f);
        EngineLoop.Run(0.5f);
        Assert.True(Time.timeScale > 2f);
        ReInput.players.GetPlayer(0).SetAxis("FastForward", 0f);
        // Progress after fast-forward is the mark that rewinding must fall below.
        float ahead = ReplayManager.Instance().CurrentReplayProgressPCT();
        ReInput.players.GetPlayer(0).SetAxis("Rewind", 1f);
        EngineLoop.Run(0.3f);
        Assert.True(ReplayManager.Instance().CurrentReplayProgressPCT() < ahead);
        ReInput.players.GetPlayer(0).SetAxis("Rewind", 0f);

        Touch(t => t.changeCamera); // chase view, behind the car
        EngineLoop.Run(1f);
        // Chase view puts the camera more than 5 units behind the car in z and 2 to 3 above it.
        Assert.True(Car().position.z - Camera.main.transform.position.z > 5f);
        Assert.InRange(Camera.main.transform.position.y - Car().position.y, 2f, 3f);
        Press("SwitchCamera"); // overhead
        ReInput.players.GetPlayer(0).SetAxis("Zoom", -1f); // out
        EngineLoop.Run(1.5f);
        ReInput.players.GetPlayer(0).SetAxis("Zoom", 0f);
        // Zoom held out for 1.5 s in overhead view lifts the camera 30 to 51 above the car.
        Assert.InRange(Camera.main.transform.position.y - Car().position.y, 30f, 51f);

        // The hide button turns the overlay off; the ToggleHud action turns it back on.
        Touch(t => t.hide);
        Assert.False(OverlayShown());
        Press("ToggleHud");
        Assert.True(OverlayShown());
        // Back sets the state to Idle at once; the ReplayCamera removal and overlay are checked
        // only after a short run.
        Touch(t => t.back);
        Assert.Equal(ReplayManager.ReplayState.Idle, ReplayManager.Instance().CurrentState);
        EngineLoop.Run(0.1f);
        Assert.Null(Camera.main.GetComponent<ReplayCamera>());
        Assert.False(OverlayShown());
        Assert.Equal(GameStates.CURRENT_STATE.GAME_OVER, GameStates.currentState);
        AssertNoExceptions();
    }

    [Fact]
    public void ReplayFilePickedFromDebugListLoadsItsEventAndCar()
    {
        BootForEvent();
        LeaderboardScene.Register();
        // The replay file goes into a Replays folder beside the data path, named Replay0_ plus the
        // event name.
        string folder = Path.Combine(Application.dataPath, "../Replays");
        Directory.CreateDirectory(folder);
        string file = Path.Combine(folder, "Replay0_" + LeaderboardScene.EVENT_NAME + ".replay");
        File.WriteAllBytes(file, Replay(2));
        // finally deletes the file even when an assert fails, so it cannot show up in a later
        // picker list.
        try
        {
            ReplayManager.Instance().LoadLocalReplay();
            ReplayDebugPicker picker = ReplayManager.Instance().GetComponent<ReplayDebugPicker>();
            // The picker must list exactly this one file, so any other file in the folder fails
            // the check.
            Assert.Equal(new[] { file }, picker.replayFilenames);
            // Alpha1, held for one step, picks the first listed replay.
            Input.SetKey(KeyCode.Alpha1, true);
            EngineLoop.Step();
            Input.SetKey(KeyCode.Alpha1, false);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == LeaderboardScene.EVENT && ReplayManager.Instance().CurrentReplayProgressPCT() > 0.2f, 10f));
        }
        finally
        {
            File.Delete(file);
        }
        // The picker component is gone once a replay is chosen; the E30 car and its x past 12 show
        // the replay loaded and moved it.
        Assert.Null(ReplayManager.Instance().GetComponent<ReplayDebugPicker>());
        Assert.StartsWith("Player_E30", Car().name);
        Assert.True(Car().position.x > 12f);
        AssertNoExceptions();
    }

    [Fact]
    public void ReplayBufferThatIsNotAReplayReadsAsNull()
    {
        // A Replay(1) buffer decodes; three arbitrary bytes give null instead of an exception.
        Assert.NotNull(ReplayManager.GetReplayDataFromCompressedBuffer(Replay(1)));
        Assert.Null(ReplayManager.GetReplayDataFromCompressedBuffer(new byte[] { 1, 2, 3 }));
    }

    [Fact]
    public void ReplayWatchedFromTheEventsOrTheMenusLeaderboardPlaysThatEntryAndReturnsThere()
    {
        // The entry is added before LoadEvent, so the event's leaderboard already holds it.
        BootForEvent();
        // The event's own leaderboard, reached from its pre-game screen.
        SteamStandIn.AddLeaderboardEntry(BOARD, SteamStandIn.AddUser("Cid", false), 8000, new[] { 2 }, Replay(2));
        LoadEvent();
        Object.FindObjectOfType<PreGameCameraMover>().MoveToLeaderboard();
        FilterOptions filter = Object.FindObjectOfType<FilterOptions>();
        // Two Next calls move the filter to Top 8, where row 0 is the added entry.
        filter.Next();
        filter.Next(); // Top 8
        EngineLoop.Run(0.3f);
        Object.FindObjectOfType<WatchReplayFromLeaderboard>().WatchReplay(0);
        Assert.True(EngineLoop.RunUntil(() => ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback && ReplayManager.Instance().CurrentReplayProgressPCT() > 0.2f, 10f));
        // Exit from a replay started in the event returns to that event's pre-game screen, awaited
        // until its navigation exists and the fade ends.
        Press("Exit");
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("PreGame/Navigation") != null && !AutoFade.Fading, 10f));
        Assert.Equal(LeaderboardScene.EVENT, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(ReplayManager.ReplayState.Idle, ReplayManager.Instance().CurrentState);

        // The main menu's leaderboard; its list opens on the first tutorial.
        SteamStandIn.AddLeaderboardEntry("Drift_Tutorial_1", SteamStandIn.AddUser("Ann", false), 9000, new[] { 2 }, Replay(2));
        // Bob's entry carries no replay buffer; watching his row later leaves the status null and
        // starts nothing.
        SteamStandIn.AddLeaderboardEntry("Drift_Tutorial_1", SteamStandIn.AddUser("Bob", false), 7000, new[] { 1 });
        SceneManager.LoadScene(LeaderboardScene.MAIN_MENU);
        EngineLoop.Run(0.2f);
        Object.FindObjectOfType<MainMenuNavigation>().GoToLeaderboards();
        EngineLoop.Run(0.2f);
        Assert.Equal("No results to display.", LeaderboardScene.Status()); // the player has no entry to be around
        filter = Object.FindObjectOfType<FilterOptions>();
        filter.Next();
        filter.Next(); // Top 8
        EngineLoop.Run(0.3f);
        WatchReplayFromLeaderboard watch = Object.FindObjectOfType<WatchReplayFromLeaderboard>();
        watch.WatchReplay(1);
        Assert.Null(LeaderboardScene.Status());
        // The next download fails. The status first shows the download message, then the log holds
        // the failure reason and the status clears.
        SteamStandIn.FailNext = true;
        watch.WatchReplay(0);
        Assert.Equal("Downloading Replay...", LeaderboardScene.Status());
        EngineLoop.Run(0.2f);
        Assert.Contains("Couldn't start replay. Reason: Download failed", Debug.Lines);
        Assert.Null(LeaderboardScene.Status());

        // The retry succeeds and loads the event scene with the entry's E30.
        watch.WatchReplay(0);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == LeaderboardScene.EVENT && ReplayManager.Instance().CurrentReplayProgressPCT() > 0.2f, 10f));
        Assert.StartsWith("Player_E30", Car().name);
        Press("Exit");
        // Exit from a replay started in the menu goes back to the main menu, allowed 15 s.
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == LeaderboardScene.MAIN_MENU, 15f));
        Assert.Equal(ReplayManager.ReplayState.Idle, ReplayManager.Instance().CurrentState);
        // Watching must not have written an entry for the player to the tutorial board.
        Assert.False(SteamStandIn.GetLeaderboardEntry("Drift_Tutorial_1", Me, out _, out _, out _));
        // The menu opens again on its leaderboard; cancel leaves it for the event list.
        EngineLoop.Run(0.5f);
        Transform camera = GameObject.Find("Camera").transform;
        // A page's camera x is 100 times its index in MenuScene.Pages, minus 20; an index of 5
        // would give 480.
        Assert.Equal(100 * System.Array.IndexOf(MenuScene.Pages, "Leaderboard") - 20, camera.position.x);
        Press("UICancel");
        EngineLoop.Run(0.5f);
        Assert.Equal(100 * System.Array.IndexOf(MenuScene.Pages, "SelectEvent") - 20, camera.position.x);
        // The return-to-leaderboard flag is cleared once it has been used.
        Assert.False(UIStateCache.ReturnToMainMenuLeaderboardsAfterReplay);

        AssertNoExceptions();
    }
}
