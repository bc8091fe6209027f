/*
 * Runs the event challenge system against a booted game. Each test sets the saved current
 * leaderboard, builds an obstacle level, reports event start and end to EventChallengeManager, and
 * feeds it progress by triggering bonus blocks, crashing or adding points. Small hand-built
 * hierarchies stand in for the scenes whose components read challenge state: overworld gates and
 * rows of challenge labels. Tests check their text and active flags after engine steps. Checks
 * made after Restart show what was kept in the save. A second class runs the same flow through a
 * full timed event.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChallengeTests : GameTest
{
    /// <summary>
    /// Every test starts from a booted game that has run one engine step.
    /// </summary>
    public ChallengeTests()
    {
        Boot();
        EngineLoop.Step();
    }

    static EventChallengeManager Challenges { get { return EventChallengeManager.Instance(); } }

    /// <summary>
    /// Fails on any logged line containing "Exception", so errors the game only logs still fail the
    /// test.
    /// </summary>
    static void NoExceptions()
    {
        Assert.DoesNotContain(Debug.Lines, l => l.Contains("Exception"));
    }

    // An event scene for the board, saved as the current event the way the overworld gate does.
    static ObstacleLevel StartLevel(Leaderboard board)
    {
        // The board is saved before the level is built. The challenge status lookups also follow
        // this saved value, as the second test shows by switching it.
        SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)board);
        ObstacleLevel level = ObstacleScene.BuildLevel();
        EngineLoop.Step();
        return level;
    }

    static void SmashBlocks(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject block = new GameObject("BonusBlock");
            block.AddComponent<Collider>().isTrigger = true;
            block.AddComponent<BonusBlock>();
            // The step lets the new block go through the engine's start-up before the trigger
            // message reaches it.
            EngineLoop.Step();
            // No physics runs, so the trigger contact is sent directly, with the level car's
            // collider as the other side.
            block.SendMessage("OnTriggerEnter", ObstacleScene.CarCollider());
        }
    }

    // A gate of the overworld: the menu item beside its "Challengedisplay" and spawn position.
    static TextMesh Gate<T>(out GameObject root) where T : LevelMenuItem
    {
        root = new GameObject("Gate");
        TextMesh display = ObstacleScene.Child(root, "Challengedisplay").AddComponent<TextMesh>();
        ObstacleScene.Child(root, "PlayerSpawnPosition");
        GameObject locked = ObstacleScene.Child(root, "Locked");
        ObstacleScene.Child(root, "Unlocked");
        ObstacleScene.Child(locked, "ProgressDisplay").AddComponent<TextMesh>();
        ObstacleScene.Child(locked, "Label").AddComponent<TextMeshPro>();
        ObstacleScene.Child(root, "Trigger").AddComponent<T>();
        // The step lets the menu item T initialise before the caller reads the displays. The child
        // names built above are the ones the gate's parts are looked up by.
        EngineLoop.Step();
        return display;
    }

    [Fact]
    public void ChallengesMetInAnEventAreCompletedAtItsEndAndKept()
    {
        ObstacleLevel level = StartLevel(Leaderboard.Drift_Tutorial_2);
        // Drift_Tutorial_2's first challenge is the five-block smash that SmashBlocks feeds.
        Assert.Equal("Smash 5 bonus blocks", Challenges.GetChallengeDescriptions(Leaderboard.Drift_Tutorial_2)[0]);

        Challenges.NotifyEventStarted(level.leaderboardEnum);
        // Six smashes overshoot the first target: its status stays capped at 5/5, while the goals
        // of 10 and 20 read 6/10 and 6/20.
        SmashBlocks(6);
        // The crash turns the fourth challenge to Failed; the fifth still reads 0/1 until the
        // event ends.
        level.pointsManager.Crash();
        Assert.Equal(new List<string> { "5/5", "6/10", "6/20", "Failed", "0/1" }, Challenges.GetChallengeStatusDescriptions());

        Challenges.NotifyEventEnded(true);
        NoExceptions();
        Restart();

        // These states are checked after Restart, so they were saved. The first was met during the
        // run, and the fifth was completed by the successful end.
        Assert.Equal(new List<bool> { true, false, false, false, true }, Challenges.GetChallengeCompletionStates(Leaderboard.Drift_Tutorial_2));
        int num, complete;
        Challenges.GetEventChallengeInfo(Leaderboard.Drift_Tutorial_2, out num, out complete);
        Assert.Equal(5, num);
        Assert.Equal(2, complete);
        GameObject gate;
        // The gate for this event shows completed|total, here 2|5.
        Assert.Equal("2|5", Gate<MenuItemBonusBlockTutorial>(out gate).text);
        NoExceptions();
    }

    [Fact]
    public void OnlyTheEventCountsAndAQuitEventFinishesNothing()
    {
        ObstacleLevel level = StartLevel(Leaderboard.Drift_Tutorial_2);
        // These five smashes come before NotifyEventStarted, so right after the start the first
        // challenge still reads 0/5.
        SmashBlocks(5);
        Challenges.NotifyEventStarted(level.leaderboardEnum);
        Assert.Equal("0/5", Challenges.GetChallengeStatusDescriptions()[0]);
        SmashBlocks(5);

        // Quitting keeps the first challenge, met by the five in-event smashes, but does not
        // complete the fifth.
        Challenges.NotifyEventEnded(false);
        // Smashes after the quit, and a second end with no new start, add nothing. Counted, they
        // would have brought the second challenge to 10 and completed the fifth.
        SmashBlocks(5);
        Challenges.NotifyEventEnded(true);

        Assert.Equal(new List<bool> { true, false, false, false, false }, Challenges.GetChallengeCompletionStates(Leaderboard.Drift_Tutorial_2));
        // For a saved board other than the one just played, the status list is null.
        SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Tutorial_3);
        Assert.Null(Challenges.GetChallengeStatusDescriptions());
        NoExceptions();
    }

    [Fact]
    public void ScoreChallengesReadTheRunningCombo()
    {
        ObstacleLevel level = StartLevel(Leaderboard.Drift_Tutorial_1);
        Challenges.NotifyEventStarted(level.leaderboardEnum);
        level.pointsManager.AddPoints(4000);        // multiplier rises to 2: 8000 with the combo
        // At multiplier 2 this adds 2000, bringing the running combo to 8000 + 2000 = 10000,
        // exactly the first target.
        level.pointsManager.AddPoints(1000);

        Assert.Equal("10000/10000", Challenges.GetChallengeStatusDescriptions()[0]);
        // Even a quit event keeps the score challenge met during the run.
        Challenges.NotifyEventEnded(false);

        Assert.Equal(new List<bool> { true, false, false, false, false }, Challenges.GetChallengeCompletionStates(Leaderboard.Drift_Tutorial_1));
        NoExceptions();
    }

    [Fact]
    public void AWorldsChallengesUnlockItsNightEvent()
    {
        int world1 = EventChallengeProgress.World_1_Num_Event_Challenges;
        foreach (Leaderboard board in new[] { Leaderboard.Drift_Tutorial_1, Leaderboard.Drift_Tutorial_2, Leaderboard.Drift_Tutorial_3, Leaderboard.Drift_Track_1, Leaderboard.Drift_Track_5 })
        {
            for (int i = 0; i < Challenges.GetNumChallenges(board); i++)
            {
                // Every challenge of these five boards except Drift_Tutorial_2's first is marked
                // done directly in the save. The keys are the board name + "_CHALLENGE_" + index,
                // e.g. Drift_Tutorial_1_CHALLENGE_0. The count check below expects exactly one
                // world-1 challenge left.
                if (board != Leaderboard.Drift_Tutorial_2 || i != 0) SaveGame.SetInt(board + "_CHALLENGE_" + i, 1);
            }
        }
        Assert.Equal(world1 - 1, EventChallengeProgress.GetNumberEventChallengesCompleteInCurrentWorld(0));
        GameObject gate;
        Gate<MenuItemMountainDriftTrackNight1>(out gate);
        // With one challenge left, the night gate stays locked and its progress display reads 1.
        Assert.True(gate.transform.Find("Locked").gameObject.activeSelf);
        Assert.Equal("1", gate.transform.Find("Locked/ProgressDisplay").GetComponent<TextMesh>().text);
        // Removed so that the gate built later is checked on its own.
        Object.Destroy(gate);

        ObstacleLevel level = StartLevel(Leaderboard.Drift_Tutorial_2);
        Challenges.NotifyEventStarted(level.leaderboardEnum);
        // The last missing challenge is met in a real run. Even a quit end keeps it, and after
        // Restart the world counts as complete and its night event is saved as unlocked.
        SmashBlocks(5);
        Challenges.NotifyEventEnded(false);
        Restart();

        Assert.True(EventChallengeProgress.isAllEventChallengesComplete(0));
        Assert.Equal(1, SaveGame.GetInt(PlayerPrefsConstants.WORLD_1_NIGHT_EVENT_UNLOCKED));
        // Only world 0's challenges are done, so night event index 1 stays locked.
        Assert.False(EventChallengeProgress.IsNightEventUnlocked(1));
        Gate<MenuItemMountainDriftTrackNight1>(out gate);
        Assert.True(gate.transform.Find("Unlocked").gameObject.activeSelf);
        Assert.False(EventChallengeProgress.DidJustUnlockNightEvent(0));
        Assert.NotNull(GameObject.Find("EventNotification"));
        NoExceptions();
    }

    static List<T> Rows<T>(string root) where T : Component
    {
        // Builds rows Challenge1..Challenge5 under root, each with Label, Complete, InComplete and
        // Progress children, and returns the label components in row order. MeshRenderer is added
        // first because TextMesh declares it required.
        GameObject parent = new GameObject(root);
        List<T> labels = new List<T>();
        for (int i = 1; i <= 5; i++)
        {
            GameObject row = ObstacleScene.Child(parent, "Challenge" + i);
            GameObject label = ObstacleScene.Child(row, "Label");
            label.AddComponent<MeshRenderer>();
            labels.Add(label.AddComponent<T>());
            ObstacleScene.Child(row, "Complete");
            ObstacleScene.Child(row, "InComplete");
            GameObject progress = ObstacleScene.Child(row, "Progress");
            progress.AddComponent<MeshRenderer>();
            progress.AddComponent<TextMesh>();
        }
        return labels;
    }

    [Fact]
    public void PostGameAndPauseScreensShowProgressAndCompletion()
    {
        List<TextMeshPro> labels = Rows<TextMeshPro>("Challenges");
        List<TextMeshProUGUI> pause = Rows<TextMeshProUGUI>("ChallengesPauseScreen");
        ObstacleLevel level = StartLevel(Leaderboard.Drift_Tutorial_2);
        Challenges.NotifyEventStarted(level.leaderboardEnum);
        SmashBlocks(5);
        Challenges.NotifyEventEnded(true);

        // Refresh(true) writes into both row sets built at the start of the test.
        new EventChallengeDisplayer().Refresh(true);

        Assert.Equal("Smash 5 bonus blocks", labels[0].text);
        // An incomplete challenge's pause label appends its progress in grey, 5 of 10 blocks here.
        // The completed first challenge's post-game label is the bare description.
        Assert.Equal("Smash 10 bonus blocks <color=#808080>| 5/10</color>", pause[1].text);
        Assert.True(GameObject.Find("Challenges/Challenge1/Complete").activeSelf);
        // GameObject.Find returns only active objects, so these checks confirm that row 1's
        // InComplete and row 2's Complete were hidden.
        Assert.False(GameObject.Find("ChallengesPauseScreen/Challenge1/InComplete") != null);
        Assert.False(GameObject.Find("Challenges/Challenge2/Complete") != null);
        NoExceptions();
    }

    [Fact]
    public void TutorialDisplayInTheWorldFollowsTheEvent()
    {
        Rows<TextMeshPro>("ChallengeDisplayInWorld");
        ObstacleLevel level = StartLevel(Leaderboard.Drift_Tutorial_2);
        new GameObject("TutorialDisplay").AddComponent<DriftTutorialEventChallengeDisplayer>();
        Challenges.NotifyEventStarted(level.leaderboardEnum);
        EngineLoop.Step();
        SmashBlocks(3);
        // The steps after starting and after smashing let the displayer update, so progress reads
        // 3/5 at the end.
        EngineLoop.Step();

        Assert.Equal("Smash 5 bonus blocks", GameObject.Find("ChallengeDisplayInWorld/Challenge1/Label").GetComponent<TextMeshPro>().text);
        Assert.Equal("3/5", GameObject.Find("ChallengeDisplayInWorld/Challenge1/Progress").GetComponent<TextMesh>().text);
        NoExceptions();
    }
}

// Through the event scene of tests/EventScene.cs: Play starts the challenges, the timed end completes them.
public class ChallengeEventTests : EventTest
{
    [Fact]
    public void ATimedEventCompletesItsChallengesAndThePostGameShowsThem()
    {
        LoadEvent(typeof(Tutorial2LevelInitializer));
        // Loads the Tutorial 2 event and starts the race; the five smashes below meet its first
        // challenge.
        Race();
        for (int i = 0; i < 5; i++)
        {
            GameObject block = new GameObject("BonusBlock");
            block.AddComponent<Collider>().isTrigger = true;
            block.AddComponent<BonusBlock>();
            EngineLoop.Step();
            block.SendMessage("OnTriggerEnter", Car.GetComponent<Collider>());
        }
        // No further input is given; the event must reach GAME_OVER by its own timer within the
        // RunUntil limit.
        Assert.True(EngineLoop.RunUntil(() => GameStates.currentState == GameStates.CURRENT_STATE.GAME_OVER, 70f));
        WaitForPostGame();

        Assert.Equal(1, SaveGame.GetInt("Drift_Tutorial_2_CHALLENGE_0"));
        Assert.True(GameObject.Find("Challenges/Challenge1/Complete").activeSelf);
        Assert.True(GameObject.Find("Challenges/Challenge5/Complete").activeSelf);
        // The incomplete second challenge keeps its grey 5/10 progress on the post-game label.
        Assert.Equal("Smash 10 bonus blocks <color=#808080>| 5/10</color>", GameObject.Find("Challenges/Challenge2/Label").GetComponent<TMPro.TextMeshPro>().text);
        AssertNoExceptions();
    }
}
