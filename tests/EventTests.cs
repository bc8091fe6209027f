/*
 * Exercises event scenes end to end through EventTest. Each test loads a level by its initializer
 * and drives it with button clicks, one-step input presses, teleports and Rigidbody velocities,
 * advancing the engine clock with EngineLoop. It then asserts on GameStates, HUD and pre-game
 * texts, saved values, and SteamStandIn stats, achievements and leaderboards. Most tests run
 * LoadEvent, then Race, then the action under test; tests that need saved settings or leaderboard
 * entries call Boot and set them before LoadEvent, so the level starts with them.
 */
using System;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class EventBootTests : EventTest
{
    /// <summary>
    /// Each row gives the initializer, the GAME_MODE it should save, the leaderboard enum value,
    /// the level manager type, total laps, the per-type play stat (null where none is checked) and
    /// the track title; waypoints are built only for DriftLevelManager rows and night lights only
    /// for mode 5.
    /// </summary>
    [Theory]
    [InlineData(typeof(DriftTrack1DriftLevelInitializer), 0, 14, typeof(DriftLevelManager), 3, "DriftTracksPlayed", "Hamamatsu")]
    [InlineData(typeof(Gymkhana1GymkhanaLevelInitializer), 1, 5, typeof(GymkhanaLevelManager), 0, "DriftkhanasPlayed", "Nagano")]
    [InlineData(typeof(MtnDriftTrack1MtnDriftLevelInitializer), 2, 24, typeof(DriftLevelManager), 1, "MtnLevelsPlayed", "Mount Hotaka")]
    [InlineData(typeof(NightDriftTrack1LevelInitializer), 5, 28, typeof(DriftLevelManager), 1, null, "Mount Kzumo")]
    [InlineData(typeof(Tutorial2LevelInitializer), 4, 1, typeof(GymkhanaLevelManager), 0, null, "Bonus")]
    public void InitializerModeMakesItsLevelManagerAndCountsThePlay(Type initializer, int mode, int board, Type manager, int laps, string stat, string track)
    {
        Boot();
        // The E30, difficulty 0 and a manual gearbox are saved before loading; the car assertions
        // below depend on all three.
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_CAR, PlayerManager.BMW_E30);
        SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_DIFFICULTY, 0);
        SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_AUTOMATIC_TRANSMISSION, 0);
        LoadEvent(initializer, waypoints: manager == typeof(DriftLevelManager), night: mode == 5);

        Assert.Equal(mode, SaveGame.GetInt(PlayerPrefsConstants.GAME_MODE, -1));
        Assert.Equal((Leaderboard)board, Level.leaderboardEnum);
        Assert.IsType(manager, Level);
        Assert.Equal(laps, (int)Level.totalLaps);
        // Only mode 4, the Tutorial2 row, ignores drift points.
        Assert.Equal(mode == 4, Level.ignoreDriftPoints);
        Assert.Equal(track, GameObject.Find("PreGame/LevelInfo/TrackName").GetComponent<Text>().text);
        string lapsOrTime = GameObject.Find("TimeLaps/GUI_Laps_Time").GetComponent<Text>().text;
        // Lap levels show current|total, for example "1|3" for the first row. Timed levels show
        // their limit: "2:00" for mode 1 and "1:00" for the mode 4 Tutorial2 row.
        Assert.Equal(laps > 0 ? "1|" + laps : mode == 1 ? "2:00" : "1:00", lapsOrTime);
        // The play stats are checked only after one more step.
        EngineLoop.Step();
        if (stat != null) Assert.Equal(1, SteamStandIn.GetStatInt(stat));
        Assert.Equal(1, SteamStandIn.GetStatInt(GameStatNames.TotalLevelsPlayed));
        // The selected car at the spawn point, with the difficulty and the manual gearbox's display.
        Assert.Equal("Player_E30(Clone)", Car.name);
        Assert.Equal(new Vector3(0f, 0f, -1f), Car.transform.position);
        Assert.Equal(370f, Car.GetComponent<Drivetrain>().maxPower);
        Assert.True(Level.playerManager.gearDisplayGameObject.activeSelf);
        AssertNoExceptions();
    }

    [Fact]
    public void SavedModeMinusOneSetsTheTutorialStateWithoutALevelManager()
    {
        Boot();
        // Only an entry point is created, with no scene load: with GAME_MODE saved as -1, it must
        // set the tutorial level type and make no level manager.
        SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, -1);
        new GameObject("GameEntryPoint").AddComponent<GameEntryPoint>();
        EngineLoop.Run(0.1f);
        Assert.Equal(LevelTypeStates.CURRENT_STATE.TUTORIAL, LevelTypeStates.currentState);
        Assert.Null(Level);
        AssertNoExceptions();
    }
}

public class EventRaceTests : EventTest
{
    [Fact]
    public void PlayCountsDownWithBeepsAndStartsRunningInFirstGear()
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        Assert.Equal(LevelData.getDriftTrackString(), GameObject.Find("PreGame/LevelInfo/TrackName").GetComponent<Text>().text);
        Assert.Equal(Localization.getString("txt_drift2"), GameObject.Find("PreGame/LevelInfo/GameMode").GetComponent<Text>().text);
        Assert.NotNull(GameObject.Find("PreGame/Navigation/Play"));
        // Before Play the car is kinematic; the end of the test expects it released once the event
        // is running.
        Assert.True(Car.GetComponent<Rigidbody>().isKinematic);

        Click("PreGame/Navigation/Play");
        Assert.Equal(GameStates.CURRENT_STATE.COUNTDOWN, GameStates.currentState);
        Text timer = GameObject.Find("CountdownOverlay/Timer").GetComponent<Text>();
        string seen = "";
        Assert.True(EngineLoop.RunUntil(() =>
        {
            // Appends each non-empty timer text unless it is the last one appended, so a value
            // held over many steps is recorded once: ticks "3","3","2" give "3,2,".
            if (timer.text != "" && !seen.EndsWith(timer.text + ",")) seen += timer.text + ",";
            return GameStates.currentState == GameStates.CURRENT_STATE.RUNNING;
        }, 10f));
        Assert.Equal("3,2,1," + Localization.getString("txt_Go!") + ",", seen);
        // Three beeps for the numbers and one finishing beep for Go.
        Assert.Equal(3, EffectPlays(AudioNamesSoundEffects.COUNTDOWN_BEEP));
        Assert.Equal(1, EffectPlays(AudioNamesSoundEffects.COUNTDOWN_FINISHEDBEEP));
        EngineLoop.Run(0.2f);
        Assert.Equal(Drivetrain.FIRST, Car.GetComponent<Drivetrain>().gear);
        Assert.False(Car.GetComponent<Rigidbody>().isKinematic);
        Assert.NotNull(GameObject.Find("InGameOverlay"));
        // A null result means the pre-game navigation is no longer active, since GameObject.Find
        // skips inactive objects.
        Assert.Null(GameObject.Find("PreGame/Navigation"));
        AssertNoExceptions();
    }
}

public class EventPreGameTests : EventTest
{
    [Fact]
    public void CancelOnThePreGameScreenLeavesItsLeaderboardThenTheEventForTheOverworld()
    {
        LoadEvent(typeof(Gymkhana1GymkhanaLevelInitializer), waypoints: false);
        Transform camera = GameObject.Find("PreGameScreens/Camera").transform;
        // (2,0,4) here and (-28,0,-6) at the leaderboard differ by (30,0,10), the PreGame
        // CameraTarget's position from Build; the leaderboard's CameraTarget sits at the origin,
        // so the camera keeps one offset from whichever target it moves to.
        Assert.Equal(new Vector3(2f, 0f, 4f), camera.position);
        // The leaderboard button, as the scene wires it.
        camera.GetComponent<PreGameCameraMover>().MoveToLeaderboard();
        EngineLoop.Run(0.5f);
        Assert.True(LeaderboardScreenUpdater.LeaderboardScreenIsActive);
        Assert.Equal(new Vector3(-28f, 0f, -6f), camera.position);
        // The first cancel only returns from the leaderboard to the pre-game view and stays in the
        // event; the second leaves for the overworld.
        Press("UICancel");
        EngineLoop.Run(0.5f);
        Assert.False(LeaderboardScreenUpdater.LeaderboardScreenIsActive);
        Assert.Equal(new Vector3(2f, 0f, 4f), camera.position);
        Assert.Equal(EventScene.EVENT, SceneManager.GetActiveScene().buildIndex);
        Press("UICancel");
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == EventScene.OVERWORLD, 10f));
        AssertNoExceptions();
    }
}

public class EventRankTests : EventTest
{
    [Theory]
    [InlineData(40, 4, "4 | top 10%")]
    [InlineData(40, 35, "35 | lower 15%")]
    [InlineData(10, 3, "# 3")]
    public void PreGameShowsPersonalBestAndRankAsShareOfBigBoards(int others, int rank, string shown)
    {
        Boot();
        // Index 5 is the board the Gymkhana1 level uses; the game-over theory reads its upload
        // from the same index.
        string board = LeaderboardTypes.k_LeaderboardNames[5];
        for (int i = 0; i < others; i++)
        {
            // The first rank-1 players score above the player's 5000 and the rest below, so the
            // player lands at exactly rank: with 40 others and rank 4, three entries sit above on
            // a 41-entry board.
            SteamStandIn.AddLeaderboardEntry(board, SteamStandIn.AddUser("P" + i, false), i < rank - 1 ? 100000 - i : 1000 - i, new[] { 0 });
        }
        SteamStandIn.AddLeaderboardEntry(board, SteamUser.GetSteamID().m_SteamID, 5000, new[] { 0 });
        LoadEvent(typeof(Gymkhana1GymkhanaLevelInitializer), waypoints: false);
        EngineLoop.Run(1f);

        // Both 41-entry rows show the rank with a share of the board, 4 near the top and 35 near
        // the bottom; the 11-entry row shows only the position.
        Assert.Equal(shown, GameObject.Find("PreGame/ScoreInfo/Rank/Value").GetComponent<Text>().text);
        Assert.Equal("5,000 pts", GameObject.Find("PreGame/ScoreInfo/PersonalBest/Value").GetComponent<Text>().text);
        // There is no score yet on this visit, hence the dash.
        Assert.Equal("-", GameObject.Find("PreGame/ScoreInfo/Score/Value").GetComponent<Text>().text);
        AssertNoExceptions();
    }
}

public class EventScoringTests : EventTest
{
    void Slide(float sideways)
    {
        // Only x varies; Slide(0) keeps the 5 along z, which the drift test uses to stop sliding
        // while the car still moves.
        Car.GetComponent<Rigidbody>().velocity = new Vector3(sideways, 0f, 5f);
    }

    [Fact]
    public void DriftScoresOncePerTickAndBanksTimesMultiplierAfterTimeout()
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        Race();
        PointsManager points = Level.pointsManager;
        Slide(20f);
        // Eleven seconds of sliding is enough to build the multiplier to x4 and unlock
        // TheLongDrift, as asserted below.
        EngineLoop.Run(11f);
        // 20 m/s sideways over a 1/60 s tick scores 10: once, not twice.
        int before = points.currentDriftPoints;
        EngineLoop.Step();
        Assert.Equal(10, points.currentDriftPoints - before);
        Assert.Equal(4, points.GetMultiplier());
        Assert.True(SteamStandIn.IsAchievementUnlocked(GameAchievementNames.TheLongDrift));
        // A wheel off the ground scores nothing.
        Car.transform.Find("Body/Wheels/WheelFL").GetComponent<Wheel>().onGroundDown = false;
        before = points.currentDriftPoints;
        EngineLoop.Run(0.5f);
        Assert.Equal(before, (int)points.currentDriftPoints);
        Text added = GameObject.Find("GUI_Points_Added").GetComponent<Text>();
        // The added-points text shows the combo with #,# grouping, so 12345 appears as "+12,345",
        // followed by the multiplier in red.
        Assert.Equal("+" + before.ToString("#,#") + " <color=red>x4</color>", added.text);

        Slide(0f);
        // Once sliding stops, the combo is not banked within 5 s but is within 8 s. By then
        // totalPoints has gained the combo times x4 (a combo of 1,000 becomes 4,000), and the
        // combo has reset to 0.
        EngineLoop.Run(5f);
        Assert.Equal(0, (int)points.totalPoints);
        EngineLoop.Run(3f);
        Assert.Equal(before * 4, (int)points.totalPoints);
        Assert.Equal(0, (int)points.currentDriftPoints);
        Assert.Equal((before * 4).ToString("#,#"), GameObject.Find("GUI_Points").GetComponent<Text>().text);
        // Reaching x4 does not unlock MultiplierMaster.
        Assert.False(SteamStandIn.IsAchievementUnlocked(GameAchievementNames.MultiplierMaster));
        AssertNoExceptions();
    }

    [Fact]
    public void CrashEndsTheComboResetsTheMultiplierAndFreezesScoring()
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        Race();
        PointsManager points = Level.pointsManager;
        Slide(20f);
        EngineLoop.Run(4f);
        Assert.Equal(2, points.GetMultiplier());
        // A baseline is taken because PlayCount is cumulative.
        int lost = EffectPlays((int)Sound.MultiplierLost);
        // Nose first into a wall, as the physics reports it to the car.
        Collider wall = new GameObject("Wall").AddComponent<SphereCollider>();
        Collider nose = Car.transform.Find("Collider").GetComponent<Collider>();
        Car.SendMessage("OnCollisionEnter", new Collision { collider = wall, relativeVelocity = new Vector3(0f, 0f, 20f),
            contacts = new[] { new ContactPoint(Car.transform.position, Vector3.back, nose, wall) } });
        // The crash drops the multiplier to x1, empties the combo and plays MultiplierLost exactly
        // once.
        Assert.Equal(1, points.GetMultiplier());
        Assert.Equal(0, (int)points.currentDriftPoints);
        Assert.Equal(lost + 1, EffectPlays((int)Sound.MultiplierLost));
        // Scoring stays frozen for at least 1.4 s after the crash and resumes by 1.7 s while the
        // slide continues.
        EngineLoop.Run(1.4f);
        Assert.Equal(0, (int)points.currentDriftPoints);
        EngineLoop.Run(0.3f);
        Assert.True(points.currentDriftPoints > 0);
        AssertNoExceptions();
    }

    [Fact]
    public void WrongWayScoresNothing()
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        Race();
        // Teleporting from WP1 back to WP0 drives the lap the wrong way; each teleport gets one
        // step so the checker sees it.
        Car.transform.position = EventScene.Waypoint(1);
        EngineLoop.Step();
        Car.transform.position = EventScene.Waypoint(0);
        EngineLoop.Step();
        Slide(20f);
        EngineLoop.Run(1f);
        Assert.Equal(0, (int)Level.pointsManager.currentDriftPoints);
        // DirectionChecker.state is static, read without reaching through the Waypoints object.
        Assert.Equal(DirectionChecker.STATE.WRONG_DIRECTION, DirectionChecker.state);
    }

    [Theory]
    [InlineData(600000, true, false)]
    [InlineData(1500000, true, true)]
    public void GameOverSavesPersonalBestUploadsAndUnlocksScoreAchievements(int score, bool good, bool mad)
    {
        LoadEvent(typeof(Gymkhana1GymkhanaLevelInitializer), waypoints: false);
        Race();
        EngineLoop.Run(1f);
        // The score is set directly after a second of running, then Finish ends the event just as
        // the pause screen's button does.
        Level.pointsManager.totalPoints = score;
        GameObject.Find("LevelPauseOverlay").GetComponent<LevelPauseScreen>().Finish();
        Assert.Equal(GameStates.CURRENT_STATE.GAME_OVER, GameStates.currentState);
        WaitForPostGame();
        EngineLoop.Run(0.5f);

        // The personal best is saved under the leaderboard enum's name plus "_PB", and a replay
        // file is written under dataPath.
        Assert.Equal(score, SaveGame.GetInt(Leaderboard.Driftkhana_Track_1 + "_PB", 0));
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(dataPath, "Driftkhana_Track_1_PBReplay.txt")));
        Assert.Equal(good, SteamStandIn.IsAchievementUnlocked(GameAchievementNames.GoodSkills));
        Assert.Equal(mad, SteamStandIn.IsAchievementUnlocked(GameAchievementNames.MadSkills));
        Assert.False(SteamStandIn.IsAchievementUnlocked(GameAchievementNames.InsaneSkills));
        // The same score must also be uploaded to the level's board for the current Steam user.
        Assert.True(SteamStandIn.GetLeaderboardEntry(LeaderboardTypes.k_LeaderboardNames[5], SteamUser.GetSteamID().m_SteamID, out LeaderboardEntry_t entry, out _, out _));
        Assert.Equal(score, entry.m_nScore);
        Assert.Equal(score.ToString("#,#") + " pts", GameObject.Find("PreGame/ScoreInfo/Score/Value").GetComponent<Text>().text);
        Assert.Equal(score.ToString("#,#") + " pts", GameObject.Find("PreGame/ScoreInfo/PersonalBest/Value").GetComponent<Text>().text);
        Assert.Equal(1f, Time.timeScale);
        AssertNoExceptions();
    }
}

public class EventLapTests : EventTest
{
    void DriveTo(int waypoint)
    {
        // Teleports to the waypoint and steps once so the direction checker sees the new position.
        Car.transform.position = EventScene.Waypoint(waypoint);
        EngineLoop.Step();
    }

    [Fact]
    public void EachLapRoundTheWaypointsCountsAndTheLastEndsTheEvent()
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        Race();
        for (int lap = 1; lap <= 3; lap++)
        {
            // One step before reading lets the label show the new lap, from "1|3" up to "3|3".
            EngineLoop.Step();
            Assert.Equal(lap + "|3", GameObject.Find("TimeLaps/GUI_Laps_Time").GetComponent<Text>().text);
            for (int wp = 1; wp <= EventScene.WAYPOINTS; wp++)
            {
                Assert.Equal(GameStates.CURRENT_STATE.RUNNING, GameStates.currentState);
                // wp runs 1, 2, 3, then 4 % 4 = 0, so each lap ends back at WP0 on the finish
                // line; the third such arrival ends the event.
                DriveTo(wp % EventScene.WAYPOINTS);
            }
        }
        Assert.Equal(GameStates.CURRENT_STATE.GAME_OVER, GameStates.currentState);
        AssertNoExceptions();
    }

    [Fact]
    public void WrongWayShowsTheTimerAndEndsTheEventUnlessTurnedBack()
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        Race();
        DriveTo(1);
        DriveTo(0);
        Assert.NotNull(GameObject.Find("WarningGameHUD/Warning"));
        EngineLoop.Run(2f);
        // Two seconds into wrong-way driving, the timer reads 3, which fits a 5 s countdown.
        Assert.Equal("3", GameObject.Find("WarningGameHUD/Warning/WrongDirection/timer").GetComponent<Text>().text);
        // Turning back hides the warning and stops the countdown: 6 s later the event is still
        // running.
        DriveTo(1);
        Assert.Null(GameObject.Find("WarningGameHUD/Warning"));
        EngineLoop.Run(6f);
        Assert.Equal(GameStates.CURRENT_STATE.RUNNING, GameStates.currentState);

        DriveTo(0);
        // A new wrong-way run starts the full limit again: the event is still running at 4.9 s and
        // over by 5.1 s.
        EngineLoop.Run(4.9f);
        Assert.Equal(GameStates.CURRENT_STATE.RUNNING, GameStates.currentState);
        EngineLoop.Run(0.2f);
        Assert.Equal(GameStates.CURRENT_STATE.GAME_OVER, GameStates.currentState);
        AssertNoExceptions();
    }

    [Fact]
    public void DriftkhanaEndsAtItsTimeLimitAndTheClockStopsWhilePaused()
    {
        LoadEvent(typeof(Gymkhana1GymkhanaLevelInitializer), waypoints: false);
        Race();
        // Sixty seconds of the two-minute limit elapse, so the clock shows 1:00 and stays there
        // through 30 s of pause.
        EngineLoop.Run(60f, 0.25f);
        Press("Start");
        EngineLoop.Run(30f, 0.25f);
        Assert.Equal(GameStates.CURRENT_STATE.PAUSED, GameStates.currentState);
        Assert.Equal("1:00", GameObject.Find("TimeLaps/GUI_Laps_Time").GetComponent<Text>().text.Trim());
        Press("Start");
        // Another 59 s keeps the event running; 1.5 s more uses up the remaining minute and ends
        // it.
        EngineLoop.Run(59f, 0.25f);
        Assert.Equal(GameStates.CURRENT_STATE.RUNNING, GameStates.currentState);
        EngineLoop.Run(1.5f, 0.25f);
        Assert.Equal(GameStates.CURRENT_STATE.GAME_OVER, GameStates.currentState);
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LeavingTheTrackEndsTheEvent(bool falling)
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        Race();
        if (falling)
        {
            // The falling check must not end the event at normal height; moving the car to y -151
            // must end it on the next step.
            Car.AddComponent<FallingOutOfLevel>();
            EngineLoop.Run(0.5f);
            Assert.Equal(GameStates.CURRENT_STATE.RUNNING, GameStates.currentState);
            Car.transform.position = new Vector3(0f, -151f, 0f);
        }
        else
        {
            GameObject bounds = new GameObject("OutOfBounds");
            bounds.AddComponent<SphereCollider>().isTrigger = true;
            // Sends the trigger message directly with the car's root SphereCollider, as the
            // physics would when the car enters the trigger.
            bounds.AddComponent<GameOverOnOutOfBounds>().SendMessage("OnTriggerEnter", Car.GetComponent<Collider>());
        }
        EngineLoop.Step();
        Assert.Equal(GameStates.CURRENT_STATE.GAME_OVER, GameStates.currentState);
        AssertNoExceptions();
    }
}

public class EventPauseTests : EventTest
{
    [Fact]
    public void StartPausesSlowedWithBlurAndFilterAndStartAgainResumes()
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        Race();
        GameObject canvas = GameObject.Find("LevelPauseOverlay").transform.Find("Canvas").gameObject;
        Camera cam = Camera.main;
        Press("Start");
        EngineLoop.Run(0.5f);
        Assert.Equal(GameStates.CURRENT_STATE.PAUSED, GameStates.currentState);
        // Pausing slows time to 0.001 rather than stopping it, and enables blur and the high-pass
        // filter; resuming undoes all three.
        Assert.Equal(0.001f, Time.timeScale);
        Assert.True(canvas.activeSelf);
        Assert.True(cam.GetComponent<BlurOptimized>().enabled);
        Assert.True(cam.GetComponent<AudioHighPassFilter>().enabled);
        Assert.Equal(LevelData.getDriftTrackString(), canvas.transform.Find("SafeRegionScale/LevelInfo/LevelLabel").GetComponent<Text>().text);

        Press("Start");
        EngineLoop.Run(0.5f);
        Assert.Equal(GameStates.CURRENT_STATE.RUNNING, GameStates.currentState);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(canvas.activeSelf);
        Assert.False(cam.GetComponent<BlurOptimized>().enabled);
        Assert.False(cam.GetComponent<AudioHighPassFilter>().enabled);

        Press("Start");
        EngineLoop.Run(0.5f);
        // The Continue button must resume exactly as a second Start press does.
        Click("LevelPauseOverlay/Canvas/SafeRegionScale/Screens/Continue");
        EngineLoop.Run(0.5f);
        Assert.Equal(GameStates.CURRENT_STATE.RUNNING, GameStates.currentState);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(canvas.activeSelf);

        // A second press during the show or hide animation is ignored; the first one completes.
        Press("Start");
        Press("Start");
        EngineLoop.Run(0.5f);
        Assert.Equal(GameStates.CURRENT_STATE.PAUSED, GameStates.currentState);
        Assert.Equal(0.001f, Time.timeScale);
        Press("Start");
        Press("Start");
        EngineLoop.Run(0.5f);
        Assert.Equal(GameStates.CURRENT_STATE.RUNNING, GameStates.currentState);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(canvas.activeSelf);
        AssertNoExceptions();
    }

    [Fact]
    public void PauseScreenRestartReloadsTheEventAndFinishEndsIt()
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        Race();
        Press("Start");
        EngineLoop.Run(0.5f);
        Click("LevelPauseOverlay/Canvas/SafeRegionScale/Screens/Restart");
        Reloaded();
        // Restart reloads through the loading scene, and the event comes back already RUNNING at
        // normal time.
        Assert.Equal(GameStates.CURRENT_STATE.RUNNING, GameStates.currentState);
        Assert.Equal(1f, Time.timeScale);

        EngineLoop.Run(0.5f);
        Press("Start");
        EngineLoop.Run(0.5f);
        Click("LevelPauseOverlay/Canvas/SafeRegionScale/Screens/Finish");
        Assert.Equal(GameStates.CURRENT_STATE.GAME_OVER, GameStates.currentState);
        // Finish ends the event at once and hides the pause canvas.
        Assert.False(GameObject.Find("LevelPauseOverlay").transform.Find("Canvas").gameObject.activeSelf);
        WaitForPostGame();
        Assert.Equal(1f, Time.timeScale);
        AssertNoExceptions();
    }

    [Fact]
    public void RestartReloadsTheEventAndStartsItStraightAway()
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        Race();
        Level.pointsManager.totalPoints = 500;
        int beeps = EffectPlays(AudioNamesSoundEffects.COUNTDOWN_BEEP);
        Press("Restart");
        Reloaded();
        Assert.Equal(GameStates.CURRENT_STATE.RUNNING, GameStates.currentState);
        // The points set before the restart are zeroed, the gear is back to first, and no new
        // beeps play, so the restarted event skipped its countdown.
        Assert.Equal(0, (int)Level.pointsManager.totalPoints);
        Assert.Equal(Drivetrain.FIRST, Car.GetComponent<Drivetrain>().gear);
        Assert.Equal(beeps, EffectPlays(AudioNamesSoundEffects.COUNTDOWN_BEEP));
        AssertNoExceptions();
    }
}

public class EventGameOverTests : EventTest
{
    [Fact]
    public void GameOverShowsBannerThenPostGameAndRetryStartsWithoutCountdown()
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        Race();
        Level.GameOver(true);
        GameObject banner = GameObject.Find("GameOverOverlay/Canvas").transform.Find("Banner").gameObject;
        EngineLoop.Step();
        // The banner shows on the next step with time slowed to 0.2; post-game hides it, restores
        // time, and leaves no active navigation or Waypoints object.
        Assert.True(banner.activeSelf);
        Assert.Equal(0.2f, Time.timeScale);
        WaitForPostGame();
        Assert.False(banner.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PreGame/Navigation"));
        Assert.Null(GameObject.Find("Waypoints"));

        int beeps = EffectPlays(AudioNamesSoundEffects.COUNTDOWN_BEEP);
        Click("PreGame/PostGameNavigation/Retry");
        Reloaded();
        Assert.Equal(GameStates.CURRENT_STATE.RUNNING, GameStates.currentState);
        // Retry also starts without a countdown: the beep count is unchanged.
        Assert.Equal(beeps, EffectPlays(AudioNamesSoundEffects.COUNTDOWN_BEEP));
        AssertNoExceptions();
    }

    [Theory]
    [InlineData(false, EventScene.OVERWORLD)]
    [InlineData(true, EventScene.MAIN_MENU)]
    public void ExitLeavesForTheOverworldOrTheMainMenuEventList(bool fromMenu, int scene)
    {
        LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
        // Set after loading and before racing; this flag decides whether Exit goes to the main
        // menu's event list (scene 40) or to the overworld (scene 6).
        UIStateCache.SpawnInMainMenuEventList = fromMenu;
        Race();
        Level.GameOver(true);
        WaitForPostGame();
        Click("PreGame/PostGameNavigation/Exit");
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == scene, 10f));
        Assert.False(PreGameScreen.IsInPostGame());
        AssertNoExceptions();
    }

    [Fact]
    public void SpinningOutShowsTheSpinOutHintOnEveryOverworldLoad()
    {
        // Runs twice to show the hint appears on every exit, not only the first.
        for (int run = 0; run < 2; run++)
        {
            LoadEvent(typeof(DriftTrack1DriftLevelInitializer));
            Race();
            for (int i = 0; i < 5; i++)
            {
                // Five backward-then-still cycles, each a step apart, for the game to count as
                // spin-outs.
                Car.GetComponent<Rigidbody>().velocity = Vector3.back * 10f;
                EngineLoop.Step();
                Car.GetComponent<Rigidbody>().velocity = Vector3.zero;
                EngineLoop.Step();
            }
            Level.GameOver(true);
            WaitForPostGame();
            Click("PreGame/PostGameNavigation/Exit");
            // The hint appears before the overworld becomes active, and its text is set one step
            // later.
            Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Hint") != null, 10f));
            EngineLoop.Step();
            Assert.Equal(Localization.getString("txt_hint_spinouts"), GameObject.Find("Hint").GetComponent<Text>().text);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == EventScene.OVERWORLD, 10f));
        }
        AssertNoExceptions();
    }
}

public class EventNightTests : EventTest
{
    [Fact]
    public void NightLightsFollowTheStateAndMidnightDrifterUnlocks()
    {
        LoadEvent(typeof(NightDriftTrack1LevelInitializer), night: true);
        // Headlights/Left and Right are the car prefab's only Lights, so indices 0 and 1 are the
        // two headlights.
        Light[] headlights = Car.GetComponentsInChildren<Light>();
        Light spot = GameObject.Find("PreGameScreens/Camera/SpotLightNight").GetComponent<Light>();
        Assert.False(headlights[0].enabled || headlights[1].enabled);
        Assert.True(spot.enabled);
        EngineLoop.Step();
        // MidnightDrifter unlocks after one step on the night pre-game screen, before any race.
        Assert.True(SteamStandIn.IsAchievementUnlocked(GameAchievementNames.MidnightDrifter));

        Race();
        EngineLoop.Step();
        // Running turns the headlights on and the spot light off; game over swaps them back.
        Assert.True(headlights[0].enabled && headlights[1].enabled);
        Assert.False(spot.enabled);

        Level.GameOver(true);
        EngineLoop.Step();
        Assert.False(headlights[0].enabled || headlights[1].enabled);
        Assert.True(spot.enabled);
        AssertNoExceptions();
    }
}
