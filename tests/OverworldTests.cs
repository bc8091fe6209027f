/*
 * Drives the free-roam scene through whole play sequences and checks the saved values, log lines,
 * audio play counts, Steam stats and object states they leave behind. Each test builds the scene
 * through Enter, optionally adding its own zones through the Extra hook. It then acts by sending
 * trigger messages with Hit, pressing keys with Press, or advancing simulated time with
 * EngineLoop.Run and RunUntil. Save values written before Enter shape what the scene shows on
 * load, and later Enter calls reload against the saved progress so a test can check what persists
 * between visits. Every test ends by asserting that no logged line mentions an exception.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OverworldTests : GameTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts with Boot followed by
    /// registering the free-roam scene and its prefabs.
    /// </summary>
    public OverworldTests()
    {
        Boot();
        OverworldScene.Register();
    }

    public override void Dispose()
    {
        // Extra is static, so clearing it keeps one test's scene additions out of the next test.
        OverworldScene.Extra = null;
        base.Dispose();
    }

    // Loads free roam (optionally with more scene objects) and returns the player's car.
    GameObject Enter(Action extra = null, bool introSeen = true)
    {
        // Marking the intro as played keeps the tutorial cutscene from starting; passing false
        // leaves the save untouched so a fresh save shows the intro.
        if (introSeen) SaveGame.SetInt(PlayerPrefsConstants.NEW_TUTORIAL_CUTSCENE_PLAYED, 1);
        OverworldScene.Extra = extra;
        SceneManager.LoadScene(OverworldScene.FREE_ROAM);
        // Two engine steps follow LoadScene; the next assert checks that the free-roam scene is
        // active by then.
        EngineLoop.Step();
        EngineLoop.Step();
        Assert.Equal(OverworldScene.FREE_ROAM, SceneManager.GetActiveScene().buildIndex);
        return WorldManager.playerManager.PlayerObject;
    }

    /// <summary>
    /// Reads how often the audio singleton's child "Effect" plus the number has played, e.g.
    /// Played(10) reads the AudioSource on "Effect10".
    /// </summary>
    static int Played(int effect)
    {
        return AudioSingleton.instance.transform.Find("Effect" + effect).GetComponent<AudioSource>().PlayCount;
    }

    /// <summary>
    /// SendMessage reaches every component on the zone's GameObject with the car's collider as
    /// argument; pass "OnTriggerExit" to simulate leaving.
    /// </summary>
    static void Hit(Component zone, GameObject car, string message = "OnTriggerEnter")
    {
        zone.SendMessage(message, car.GetComponent<Collider>());
    }

    /// <summary>
    /// The key is held for one step and released for one step, so the game sees a press and a
    /// release as separate frames.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        EngineLoop.Step();
        Input.SetKey(key, false);
        EngineLoop.Step();
    }

    /// <summary>
    /// leaveUndone counts down across all boards of the world, so the first leaveUndone challenges
    /// in enumeration order stay at 0. With 1, only the first challenge of the first board is left
    /// undone; the post-decrement compares 1 &gt; 0, then 0 &gt; 0 for all later ones.
    /// </summary>
    static void CompleteChallenges(int world, int leaveUndone = 0)
    {
        foreach (Leaderboard board in EventChallengeManager.GetDayEventsInWorld(world))
        {
            for (int i = 0; i < EventChallengeManager.Instance().GetNumChallenges(board); i++)
            {
                // The key is the board name, "_CHALLENGE_" and the challenge index.
                SaveGame.SetInt(board + "_CHALLENGE_" + i, leaveUndone-- > 0 ? 0 : 1);
            }
        }
    }

    static void NoExceptions()
    {
        // Every logged line containing "Exception" is joined and shown as the assertion message,
        // so a failure lists them.
        string found = string.Join("\n", Debug.Lines.Where(l => l.Contains("Exception")));
        Assert.True(found == "", found);
    }

    static Vector3 Spawn(string name)
    {
        return GameObject.Find("SpawnLocations/" + name).transform.position;
    }

    [Fact]
    public void FirstVisitPlaysTheIntroCutsceneAndLaterVisitsSkipIt()
    {
        // The Extra hook turns Instruction2's material red before the cutscene starts, so the test
        // can later check that the cutscene keeps that colour's RGB; introSeen false lets the
        // intro run.
        GameObject car = Enter(() => GameObject.Find("TutorialManager/Instruction2").GetComponent<Renderer>().material.color = Color.red, false);
        TutorialCutscene cutscene = UnityEngine.Object.FindObjectOfType<TutorialCutscene>();
        // On a first visit the car is placed at Tutorial1Spawn, which Build puts at (700, 0, 0).
        Assert.Equal(Spawn("Tutorial1Spawn"), car.transform.position);
        Assert.True(cutscene.isAnimating);
        // The played flag is already 1 while the cutscene is still running, so it is saved at the
        // start rather than at the end.
        Assert.Equal(1, SaveGame.GetInt(PlayerPrefsConstants.NEW_TUTORIAL_CUTSCENE_PLAYED, 0));

        // Seven seconds in, the car is held kinematic, the first dialogue line is shown and the
        // letterbox top bar is up.
        EngineLoop.Run(7f);
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Text line = GameObject.Find("CameraAnimationOverlay/SafeRegionScale/Text").GetComponent<Text>();
        Assert.Equal(Localization.getString("txt_Hello1"), line.text);
        Assert.True(GameObject.Find("CameraAnimationOverlay").transform.Find("TopBar").gameObject.activeSelf);
        // Fourteen Space presses step through the dialogue to an empty line; each press plays
        // effect 2 once, which the play-count check below relies on.
        for (int i = 0; i < 14; i++) Press(KeyCode.Space);
        Assert.Equal(string.Empty, line.text);
        // RunUntil is true only if the condition holds within 30 simulated seconds.
        Assert.True(EngineLoop.RunUntil(() => !cutscene.isAnimating, 30f));

        Assert.False(cutscene.Buddah.activeSelf);
        // In this run the mobile control hints are the ones shown, not the PC ones.
        Assert.True(cutscene.Mobile_Controls_Left.activeSelf);
        Assert.False(cutscene.PC_Controls_Left.activeSelf);
        TextMesh instruction = cutscene.Instruction1;
        // Visibility is judged by the product of the TextMesh alpha and the material alpha, so
        // either one fading would fail it.
        Assert.True(instruction.color.a * instruction.GetComponent<Renderer>().material.color.a > 0.9f);
        Color second = cutscene.Instruction2.GetComponent<Renderer>().material.color;
        Assert.Equal(Color.red, new Color(second.r, second.g, second.b)); // keeps its own colour
        Assert.True(Played(16) == 1 && Played(15) == 1 && Played(2) == 14);
        // One more second lowers the letterbox and releases the car from kinematic.
        EngineLoop.Run(1f);
        Assert.False(GameObject.Find("CameraAnimationOverlay").transform.Find("TopBar").gameObject.activeSelf);
        Assert.False(car.GetComponent<Rigidbody>().isKinematic);

        // The default Enter marks the intro as seen, so the second visit shows no animation and
        // keeps its tutorial objects hidden.
        Enter();
        cutscene = UnityEngine.Object.FindObjectOfType<TutorialCutscene>();
        Assert.False(cutscene.isAnimating);
        Assert.False(cutscene.Buddah.activeSelf || cutscene.Instruction1.gameObject.activeSelf || cutscene.Mobile_Controls_Left.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void BoundariesTrackTheWorldWaterPutsTheCarBackAirTimeCountsAndTheCameraFollows()
    {
        World1Boundary world1 = null;
        World2Boundary world2 = null;
        OutOfBoundsReset water = null;
        GameObject early = new GameObject("Early"); // a camera that starts before any player exists
        early.AddComponent<Camera>();
        early.AddComponent<CameraFollowIsometric>();
        // Kept across scene loads, and stepped once before Enter, so this follow camera starts
        // while no player car exists.
        UnityEngine.Object.DontDestroyOnLoad(early);
        EngineLoop.Step();
        GameObject car = Enter(() =>
        {
            world1 = OverworldScene.Zone<World1Boundary>("W1", Vector3.zero);
            world2 = OverworldScene.Zone<World2Boundary>("W2", Vector3.zero);
            water = OverworldScene.Zone<OutOfBoundsReset>("Water", Vector3.zero);
            OverworldScene.Child(water.gameObject, "Reset").transform.position = new Vector3(5f, 1f, 5f);
        });
        // In a fresh save, entering world 2 is logged as invalid and the saved current world stays
        // WORLD_1.
        Hit(world1, car);
        Hit(world2, car);
        Assert.Equal(PlayerSpawnSingleton.WORLD_1, SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_WORLD_INDEX, -1));
        Assert.Contains("INVALID: Entered World 2", Debug.Lines);

        // A falling, moving car hits the water; after 1.1 s it is at the Reset child's (5, 1, 5)
        // raised by 0.5 to (5, 1.5, 5), at rest, with effect 8 played once and the water stat at
        // 1.
        car.GetComponent<Rigidbody>().velocity = new Vector3(0f, -5f, 3f);
        Hit(water, car);
        EngineLoop.Run(1.1f);
        Assert.Equal(new Vector3(5f, 1.5f, 5f), car.transform.position);
        Assert.Equal(Vector3.zero, car.GetComponent<Rigidbody>().velocity);
        Assert.Equal(1, Played(8));
        Assert.Equal(1, Steamworks.SteamStandIn.GetStatInt(GameStatNames.FellIntoWaterCount));

        // Marking the wheel off the ground makes the car airborne; holding Left for a second must
        // give a positive z angular velocity and enable the camera's high-pass filter.
        car.GetComponentInChildren<Wheel>().onGroundDown = false;
        car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 5f, 0f);
        Input.SetKey(KeyCode.LeftArrow, true);
        EngineLoop.Run(1f);
        Input.SetKey(KeyCode.LeftArrow, false);
        Assert.True(car.GetComponent<Rigidbody>().angularVelocity.z > 0f);
        Assert.True(Camera.main.GetComponent<AudioHighPassFilter>().enabled);
        // One step after landing, the filter is off again and the free-roam air time stat holds
        // about the one second just spent airborne.
        car.GetComponentInChildren<Wheel>().onGroundDown = true;
        EngineLoop.Step();
        Assert.False(Camera.main.GetComponent<AudioHighPassFilter>().enabled);
        Assert.InRange(Steamworks.SteamStandIn.GetStatFloat(GameStatNames.TimeAirborneInFreeRoam), 0.9f, 1.1f);

        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        // Six seconds with the car at rest let both cameras settle. The main camera ends 20 units
        // above the car, matching the distance set in Build. The early camera ends within 0.1 of
        // the car itself, which shows it found the player that appeared after it started.
        EngineLoop.Run(6f);
        Vector3 camera = Camera.main.transform.position;
        Assert.True(Vector3.Distance(camera, car.transform.position + new Vector3(0f, 20f, 0f)) < 0.1f);
        Assert.True(Vector3.Distance(early.transform.position, car.transform.position) < 0.1f);
        NoExceptions();
    }

    [Fact]
    public void TheGaragesCarTriggerSwapsTheCar()
    {
        SUPRA_Selection supra = null;
        GameObject car = Enter(() =>
        {
            // The garage zone's PlayerSpawnPositionNew child is moved to (7, 0, 7), where the new
            // car should appear.
            supra = OverworldScene.Zone<SUPRA_Selection>("Garage", Vector3.zero, "PlayerSpawnPositionNew");
            supra.transform.parent.Find("PlayerSpawnPositionNew").position = new Vector3(7f, 0f, 7f);
        });
        Hit(supra, car);
        EngineLoop.Run(1.1f);
        GameObject newCar = WorldManager.playerManager.PlayerObject;
        // The old car has been destroyed, which is why the Unity object reads as false.
        Assert.False(car);
        Assert.StartsWith("Player_Supra", newCar.name);
        Assert.Equal(new Vector3(7f, 0f, 7f), newCar.transform.position);
        Assert.Equal(PlayerManager.SUPRA, SaveGame.GetInt(PlayerPrefsConstants.SELECTED_CAR, 0));
        // Exactly one of the two car-selection clips plays, whichever was chosen.
        Assert.Equal(1, Played(AUDIO_CLIP_ID.CAR_SELECTION_2) + Played(AUDIO_CLIP_ID.CAR_SELECTION_3));
        NoExceptions();
    }

    [Fact]
    public void GatesSaveModeBoardAndTrackRememberTheWayBackAndLoadTheEvent()
    {
        LevelMenuItem[] gates = new LevelMenuItem[2];
        // The same builder is used for both visits, so the gates array refers to the newly loaded
        // gates after the second Enter.
        Action build = () =>
        {
            gates[0] = OverworldScene.Zone<MenuItemDriftTrack2>("Gate", new Vector3(10f, 0f, 0f), "Challengedisplay", "PlayerSpawnPosition");
            gates[1] = OverworldScene.Zone<MenuItem_Gymkhana5>("Gate", new Vector3(40f, 0f, 0f), "Challengedisplay", "PlayerSpawnPosition");
        };
        GameObject car = Enter(build);
        // The challenge is saved after the gates are built, so the first display still reads "0|5"
        // and only the next visit shows "1|5".
        SaveGame.SetInt(Leaderboard.Drift_Track_2 + "_CHALLENGE_1", 1);
        Assert.Equal("0|5", gates[0].challengeDisplay.text);
        Hit(gates[0], car);
        // Drift_Track_2 has board number 15 and is position 1 in the drift list.
        Assert.Equal(1, LevelData.DriftTracksPosition);
        Assert.Equal(15, SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 0));
        Assert.Equal((int)Event_Mode.EVENT_DRIFT, SaveGame.GetInt(PlayerPrefsConstants.GAME_MODE, -1));
        // The second gate overwrites every saved value: position 4, board Driftkhana_Track_5 and
        // the gymkhana mode.
        Hit(gates[1], car);
        Assert.Equal(4, LevelData.GymkhanaTracksPosition);
        Assert.Equal((int)Leaderboard.Driftkhana_Track_5, SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 0));
        Assert.Equal((int)Event_Mode.EVENT_GYMKHANA, SaveGame.GetInt(PlayerPrefsConstants.GAME_MODE, -1));

        // Entering the last gate loads scene 3 within 2 seconds. The fade targets scene 22, which
        // is board 15 + 7 from the first gate.
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 3, 2f));
        Assert.Equal(22, AutoFade.m_Instance.NavigateToScene);
        car = Enter(build);
        // On the return visit the car appears at (40, 0, 0), where the last gate entered was
        // placed.
        Assert.Equal(new Vector3(40f, 0f, 0f), car.transform.position);
        Assert.Equal("1|5", gates[0].challengeDisplay.text);
        NoExceptions();
    }

    [Fact]
    public void EveryGateSavesTheBoardTrackAndSceneOfItsOwnEvent()
    {
        // Collects every concrete LevelMenuItem type except NightLevelMenuItem, plus types whose
        // name starts with TutorialMenuItem; exactly 35 are expected.
        Type[] gates = typeof(LevelMenuItem).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && t != typeof(NightLevelMenuItem) && (typeof(LevelMenuItem).IsAssignableFrom(t) || t.Name.StartsWith("TutorialMenuItem"))).ToArray();
        Assert.Equal(35, gates.Length);
        foreach (Type type in gates)
        {
            Component gate = null;
            GameObject car = Enter(() => gate = OverworldScene.Zone(type, "Gate", Vector3.zero, "Challengedisplay", "PlayerSpawnPosition", "Unlocked", "Locked/ProgressDisplay", "Locked/Label"));
            // Every track position is reset to -1 first, so the only value that can match is the
            // one this gate writes.
            LevelData.DriftTracksPosition = LevelData.GymkhanaTracksPosition = LevelData.MtnDriftTracksPosition = LevelData.NightDriftTracksPosition = LevelData.TutorialTracksPosition = -1;
            Hit(gate, car);
            // Each event's scene is its board + 7; the track position is the board's place in its mode's list.
            int board = SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, -1);
            Assert.True(board + 7 == AutoFade.m_Instance.NavigateToScene, type.Name);
            // Tutorial gates are not LevelMenuItem, so only level gates have their board checked
            // against their leaderboard field.
            if (gate is LevelMenuItem item) Assert.True(board == (int)item.leaderboard, type.Name);
            int[] firsts = { 0, 5, 14, 24, 28 };
            int[] positions = { LevelData.TutorialTracksPosition, LevelData.GymkhanaTracksPosition, LevelData.DriftTracksPosition, LevelData.MtnDriftTracksPosition, LevelData.NightDriftTracksPosition };
            // The family is the number of list starts at or below the board, minus one. For board
            // 15, the starts 0, 5 and 14 qualify, so family 2 (drift) applies and the expected
            // position is 15 - 14 = 1.
            int family = firsts.Count(first => board >= first) - 1;
            Assert.True(board - firsts[family] == positions[family], type.Name);
            // Two seconds let the fade and scene load started by the gate finish before the next
            // Enter.
            EngineLoop.Run(2f);
        }
        NoExceptions();
    }

    [Fact]
    public void ANightGateStaysLockedWithItsProgressUntilUnlockedThenSaysSoOnce()
    {
        Action gate = () => OverworldScene.Zone<MenuItemMountainDriftTrackNight1>("Night", Vector3.zero,
            "Challengedisplay", "PlayerSpawnPosition", "Unlocked", "Locked/ProgressDisplay", "Locked/Label");
        Enter(gate);
        Transform night = UnityEngine.Object.FindObjectOfType<MenuItemMountainDriftTrackNight1>().transform.parent;
        // A fresh save leaves the night gate locked, with Locked showing the world 1 event
        // challenge count and the label "Events".
        Assert.False(night.Find("Unlocked").gameObject.activeSelf);
        Assert.True(night.Find("Locked").gameObject.activeSelf);
        Assert.Equal("" + EventChallengeProgress.World_1_Num_Event_Challenges, night.Find("Locked/ProgressDisplay").GetComponent<TextMesh>().text);
        Assert.Equal("Events", night.Find("Locked/Label").GetComponent<TMPro.TextMeshPro>().text);

        // Completing every world 0 challenge and rerunning the unlock check makes the next load
        // show the gate unlocked.
        CompleteChallenges(0);
        EventChallengeProgress.CheckAllNightEventUnlocks();
        Enter(gate);
        night = UnityEngine.Object.FindObjectOfType<MenuItemMountainDriftTrackNight1>().transform.parent;
        Assert.True(night.Find("Unlocked").gameObject.activeSelf);
        Assert.False(night.Find("Locked").gameObject.activeSelf);
        // The unlock notification is logged exactly once across both unlocked visits;
        // Assert.Single counts only lines equal to the expected text.
        Enter(gate);
        string said = "EventNotification: " + string.Format(Localization.getString("txt_world6"), 1);
        Assert.Single(Debug.Lines, said);
        NoExceptions();
    }

    [Fact]
    public void MissionZonesCompleteOnceAndCountTowardTheWorld()
    {
        Action zones = () =>
        {
            DriftMissionChecker drift = OverworldScene.Zone<World1_Drift_Mission_1>("Containers", Vector3.zero, "Text", "Container");
            // The Container gets the red material so the completion can be seen turning it white.
            drift.transform.parent.Find("Container").gameObject.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Red");
            OverworldScene.Zone<World1_Jump_Mission_1>("Ramp", Vector3.zero, "Text");
        };
        GameObject car = Enter(zones);
        DriftMissionChecker zone = UnityEngine.Object.FindObjectOfType<World1_Drift_Mission_1>();
        MeshRenderer container = zone.transform.parent.Find("Container").GetComponent<MeshRenderer>();
        WorldMissionManager world1 = WorldManager.missionManager.world_1_MissionManager;
        // World 1 has seven missions, which the pause screen's "1 | 7 Missions" also reflects.
        Assert.Equal(7, world1.TOTAL_NUMBER_OF_MISSIONS);

        // Entering with velocity mostly along z does not complete the drift mission; entering
        // again with velocity mostly along x does.
        car.GetComponent<Rigidbody>().velocity = new Vector3(2f, 0f, 20f);
        Hit(zone, car);
        Assert.Equal(0, world1.completedMissions);
        car.GetComponent<Rigidbody>().velocity = new Vector3(10f, 0f, 5f);
        Hit(zone, car);
        // The jump zone completes on entry, so two missions are done and effect 10 has played
        // twice.
        Hit(UnityEngine.Object.FindObjectOfType<World1_Jump_Mission_1>(), car);
        Assert.Equal(2, world1.completedMissions);
        Assert.Equal(2, Played(10));
        // After 1.5 s the drift zone is off, its text has faded to zero alpha and the container
        // material has turned white.
        EngineLoop.Run(1.5f);
        Assert.False(zone.gameObject.activeSelf);
        Assert.True(zone.transform.parent.Find("Text").GetComponent<Renderer>().material.color.a <= 0f);
        Assert.Equal(Color.white, container.material.color);

        // On the next visit the completed drift zone and its Text are gone, while the completed
        // count stays at 2.
        car = Enter(zones);
        zone = UnityEngine.Object.FindObjectOfType<World1_Drift_Mission_1>();
        Assert.Null(zone);
        Assert.Equal(2, WorldManager.missionManager.world_1_MissionManager.completedMissions);
        Assert.False(GameObject.Find("Containers/Text"));
        NoExceptions();
    }

    // Slides the car round inside a spin or donut zone, 2 degrees a physics step, 5 m/s forward and sideways as given.
    static void Spin(Component zone, GameObject car, int steps, float sideways = 8f)
    {
        // The velocity is given in the car's local frame and turned into world space, so sideways
        // means across the car's own heading.
        car.GetComponent<Rigidbody>().velocity = car.transform.TransformDirection(new Vector3(sideways, 0f, 5f));
        for (int i = 0; i < steps; i++)
        {
            ObstacleScene.StayTurning(zone, 2f, car, car.GetComponent<Collider>());
        }
    }

    [Fact]
    public void SpinAndDonutZonesCompleteAFullTurnAndSwagIsPickedUpOnce()
    {
        GameObject car = Enter(() =>
        {
            foreach (MissionChecker zone in new MissionChecker[] { OverworldScene.Zone<SpinMissionChecker>("Spin", Vector3.zero, "Text"),
                OverworldScene.Zone<DonutMissionChecker>("Donut", Vector3.zero, "Text"), OverworldScene.Zone<SwagMissionChecker>("Swag", Vector3.zero) })
            {
                // World 1 plus the upper-cased parent name gives the mission keys "WORLD_1_SPIN",
                // "WORLD_1_DONUT" and "WORLD_1_SWAG".
                zone.WORLD_CONSTANT = 1;
                zone.MISSION_CONSTANT = "WORLD_1_" + zone.transform.parent.name.ToUpper();
            }
            // A HiddenSwagScript is added on a Trigger child of the Swag parent.
            OverworldScene.Child(GameObject.Find("Swag"), "Trigger").AddComponent<HiddenSwagScript>();
        });
        SpinMissionChecker spin = UnityEngine.Object.FindObjectOfType<SpinMissionChecker>();
        DonutMissionChecker donut = UnityEngine.Object.FindObjectOfType<DonutMissionChecker>();
        spin.textDisplay = GameObject.Find("Spin/Text").GetComponent<TextMesh>();
        donut.textDisplay = GameObject.Find("Donut/Text").GetComponent<TextMesh>();
        car.GetComponentInChildren<Wheel>().slipVelo = 5f;
        WorldMissionManager world1 = WorldManager.missionManager.world_1_MissionManager;
        Collider wall = OverworldScene.Child(car, "ColliderWall").AddComponent<SphereCollider>();
        wall.tag = "Car"; // its leaving while the car stays in does not stop the count

        Hit(spin, car);
        // The wall leaving before any turning starts must not reset the spin.
        spin.SendMessage("OnTriggerExit", wall);
        // 91 steps give 1 + 90 × 2 = 181 degrees, which is 50% of a full 360-degree turn.
        Spin(spin, car, 91); // the first step counts 1 degree
        Assert.Equal("50%", spin.textDisplay.text);
        Hit(spin, car, "OnTriggerExit");
        // After the 5-second wait, one second of draining removes 10 degrees: 171 of 360 is 47.5%,
        // shown as "47%".
        EngineLoop.Run(6f);                   // 5 s, then 5 degrees a half second drain
        Assert.Equal("47%", spin.textDisplay.text);
        Hit(spin, car);
        // 95 more steps add 1 + 94 × 2 = 189 degrees, bringing 171 to exactly 360 and so to
        // "100%".
        Spin(spin, car, 95);
        Assert.Equal("100%", spin.textDisplay.text);
        Assert.True(world1.isSpinMissionUnlocked("WORLD_1_SPIN"));
        Assert.Equal(1, Played(10));

        Hit(donut, car);
        donut.SendMessage("OnTriggerExit", wall);
        // 90 steps give 1 + 89 × 2 = 179 degrees. The same 10-degree drain leaves 169, which is
        // 46.9%, shown as "46%".
        Spin(donut, car, 90);
        Hit(donut, car, "OnTriggerExit");
        EngineLoop.Run(6f);
        Assert.Equal("46%", donut.textDisplay.text);
        Hit(donut, car);
        // A collision at 8 units of relative speed resets the donut, so the next step still reads
        // "0%".
        donut.SendMessage("OnCollisionEnter", new Collision { collider = car.GetComponent<Collider>(), relativeVelocity = new Vector3(8f, 0f, 0f) });
        Spin(donut, car, 1);
        Assert.Equal("0%", donut.textDisplay.text);
        // A full half-turn of steps at 5 m/s sideways adds nothing; only the default 8 m/s slide
        // builds progress to 100%.
        Spin(donut, car, 180, sideways: 5f);
        Assert.Equal("0%", donut.textDisplay.text);
        Spin(donut, car, 180);
        Assert.Equal("100%", donut.textDisplay.text);
        Assert.True(world1.isDonutMissionUnlocked("WORLD_1_DONUT"));
        SwagMissionChecker swag = UnityEngine.Object.FindObjectOfType<SwagMissionChecker>();
        // The swag object's heading is recorded here, and after 1.5 s it must have turned between
        // 140 and 160 degrees.
        float swagAngle = swag.transform.eulerAngles.y;
        EngineLoop.Run(1.5f);
        Assert.False(spin.gameObject.activeSelf);
        Assert.False(donut.gameObject.activeSelf);

        Assert.InRange(Mathf.DeltaAngle(swagAngle, swag.transform.eulerAngles.y), 140f, 160f);
        // Picking up the swag turns it off, unlocks the mission, counts one swag, plays effect 11
        // once and spawns a copy of the registered SwagSparks prefab.
        Hit(swag, car);
        Assert.False(swag.gameObject.activeSelf);
        Assert.True(world1.isSwagMissionUnlocked("WORLD_1_SWAG"));
        Assert.Equal(1, SaveGame.GetInt("WORLD_1_SWAG_SWAG_COUNT", 0));
        Assert.Equal(1, Played(11));
        Assert.NotNull(GameObject.Find("SwagSparks(Clone)"));
        NoExceptions();
    }

    [Fact]
    public void PauseShowsTheWorldsProgressContinuesResetsTheCarAndQuitsToTheMenu()
    {
        SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_WORLD_INDEX, PlayerSpawnSingleton.WORLD_1);
        // Only the first jump mission is saved as done, giving the "1 | 7 Missions" line below.
        SaveGame.SetInt(PlayerPrefsConstants.WORLD_1_MISSION_JUMP_1, 1);
        GameObject car = Enter();
        MenuPauseScreen pause = UnityEngine.Object.FindObjectOfType<MenuPauseScreen>();
        Canvas canvas = pause.GetComponentInChildren<Canvas>(true);
        // Four seconds pass before the first pause.
        EngineLoop.Run(4f);

        Press(KeyCode.Escape);
        EngineLoop.Run(0.5f);
        Assert.True(canvas.gameObject.activeSelf);
        // Pausing drops the time scale to 0.001 rather than zero and mutes the car's audio.
        Assert.Equal(0.001f, Time.timeScale);
        Assert.True(car.GetComponentInChildren<AudioSource>().mute);
        Assert.Equal(Localization.getString("txt_World") + " 1", GameObject.Find("WorldInfo/WorldLabel").GetComponent<Text>().text);
        Assert.Equal("1 | 7 Missions", GameObject.Find("WorldInfo/MissionsComplete").GetComponent<Text>().text);
        Assert.Equal("0 | " + EventChallengeProgress.World_1_Num_Event_Challenges + " Event",
            GameObject.Find("WorldInfo/EventChallengesComplete").GetComponent<Text>().text);

        // Continue brings back full time scale and sound.
        pause.Continue();
        EngineLoop.Run(0.5f);
        Assert.False(canvas.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(car.GetComponentInChildren<AudioSource>().mute);
        // A rumble-capable pad is added before a pause that is closed with Escape rather than
        // Continue; the rumble afterwards must still reach the pad.
        Rewired.Joystick pad = Rewired.ReInput.AddJoystick("Pad", true);
        Press(KeyCode.Escape);
        EngineLoop.Run(0.5f);
        Press(KeyCode.Escape); // closed by Escape, the pad rumbles again
        EngineLoop.Run(0.5f);
        VibrationSingleton.instance.VibrateLeftMotor(1f, 1f);
        EngineLoop.Run(0.1f);
        Assert.True(pad.vibrationLeftMotor > 0f);

        car.transform.position = new Vector3(3f, 3f, 3f);
        Press(KeyCode.Escape);
        EngineLoop.Run(0.5f);
        // Reset car returns the car to World1Spawn, which Build places at (100, 0, 0).
        pause.ResetCar();
        Assert.True(EngineLoop.RunUntil(() => car.transform.position == Spawn("World1Spawn"), 2f));

        EngineLoop.Run(0.5f);
        Press(KeyCode.Escape);
        EngineLoop.Run(0.5f);
        // Quitting restores time scale 1 immediately, then loads scene 3 with the fade targeting
        // scene 40.
        pause.NavigateToMenu();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 3, 2f));
        Assert.Equal(40, AutoFade.m_Instance.NavigateToScene);
        NoExceptions();
    }

    [Fact]
    public void AWorldsChallengesUnlockTheNextWorldWithItsBridgeCinematicOnce()
    {
        World2Boundary boundary = null;
        Action bridges = () =>
        {
            foreach (Type type in new[] { typeof(World_2_Unlocker), typeof(World_3_Unlocker) })
            {
                // Each bridge root starts inactive so its CameraTarget, Collider and Model
                // children exist before the unlocker component wakes.
                GameObject go = new GameObject(type.Name);
                go.SetActive(false);
                OverworldScene.Child(go, "CameraTarget").transform.position = new Vector3(0f, 0f, 300f);
                OverworldScene.Child(go, "Collider");
                OverworldScene.Child(go, "Model").AddComponent<Animator>();
                go.AddComponent(type);
                if (type == typeof(World_2_Unlocker)) go.AddComponent<WorldUnlockingAnimation>();
                go.SetActive(true);
            }
            boundary = OverworldScene.Zone<World2Boundary>("Boundary2", Vector3.zero);
            // Listing "Trigger/Collider" and "Trigger/Model" puts those children under the object
            // that gets the DriftkhanaUnlocker, where transform.Find reaches them.
            DriftkhanaUnlocker dk = OverworldScene.Zone<DriftkhanaUnlocker>("DK", Vector3.zero, "Trigger/Collider", "Trigger/Model");
            dk.transform.Find("Model").gameObject.AddComponent<Animator>();
        };
        // With the driftkhana tutorial done but one world 0 challenge left, the driftkhana gate
        // opens while the world 2 bridge stays shut, silent and closed to entry.
        SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_COMPLETED_DRIFTKHANA_TUTORIAL, 1);
        CompleteChallenges(0, 1);
        GameObject car = Enter(bridges);
        GameObject world2 = GameObject.Find("World_2_Unlocker");
        Animator animator = world2.GetComponentInChildren<Animator>();
        Assert.Contains("Go", UnityEngine.Object.FindObjectOfType<DriftkhanaUnlocker>().GetComponentInChildren<Animator>().triggerLog);
        Assert.False(UnityEngine.Object.FindObjectOfType<DriftkhanaUnlocker>().transform.Find("Collider").gameObject.activeSelf);
        EngineLoop.Run(5f);
        Assert.Empty(animator.triggerLog);
        Assert.True(world2.transform.Find("Collider").gameObject.activeSelf);
        Assert.Equal(0, Played(SoundTypes.BridgeUnlock));
        Assert.False(WorldManager.isAnimationOrCutsceneRunning);
        Hit(boundary, car);
        Assert.Contains("INVALID: Entered World 2", Debug.Lines);

        // Once the last world 0 challenge is done, the next load saves world 2 as unlocked and its
        // animation as played before the cinematic has run.
        CompleteChallenges(0);
        Enter(bridges);
        world2 = GameObject.Find("World_2_Unlocker");
        animator = world2.GetComponentInChildren<Animator>();
        Assert.Equal(1, SaveGame.GetInt(PlayerPrefsConstants.WORLD_2_IS_UNLOCKED));
        Assert.Equal(1, SaveGame.GetInt(PlayerPrefsConstants.WORLD_2_HAS_UNLOCKED_ANIMATION_PLAYED));
        // One second in, the cinematic is running with the letterbox up; by five seconds the
        // bridge has been triggered, its collider is off, the unlock sound has played once and the
        // camera sits at the CameraTarget's z of 300.
        EngineLoop.Run(1f);
        Assert.True(WorldManager.isAnimationOrCutsceneRunning);
        Assert.True(GameObject.Find("CameraAnimationOverlay").transform.Find("TopBar").gameObject.activeSelf);
        EngineLoop.Run(4f);
        Assert.Contains("Go", animator.triggerLog);
        Assert.False(world2.transform.Find("Collider").gameObject.activeSelf);
        Assert.Equal(1, Played(SoundTypes.BridgeUnlock));
        // Compared to one decimal place.
        Assert.Equal(300f, Camera.main.transform.position.z, 1);
        // When the cinematic ends, the follow camera is re-enabled and the new-area notification
        // is logged; world 3's bridge has not been touched.
        Assert.True(EngineLoop.RunUntil(() => !WorldManager.isAnimationOrCutsceneRunning, 6f));
        Assert.True(Camera.main.GetComponent<CameraFollowIsometric>().enabled);
        Assert.Contains("EventNotification: " + Localization.getString("txt_new"), Debug.Lines);
        EngineLoop.Run(1f);
        Assert.False(GameObject.Find("CameraAnimationOverlay").transform.Find("TopBar").gameObject.activeSelf);
        Assert.Empty(GameObject.Find("World_3_Unlocker").GetComponentInChildren<Animator>().triggerLog);

        // With world 1's challenges done, the world 2 bridge loads straight into the end of
        // BridgeDown without a trigger or another unlock sound. World 3's bridge opens without any
        // cinematic.
        CompleteChallenges(1);
        car = Enter(bridges);
        world2 = GameObject.Find("World_2_Unlocker");
        animator = world2.GetComponentInChildren<Animator>();
        Assert.Equal(Animator.StringToHash("BridgeDown"), animator.currentStateHash);
        Assert.Equal(1f, animator.currentStateNormalizedTime);
        Assert.Empty(animator.triggerLog);
        Assert.False(world2.transform.Find("Collider").gameObject.activeSelf);
        GameObject world3 = GameObject.Find("World_3_Unlocker");
        Assert.Contains("Go", world3.GetComponentInChildren<Animator>().triggerLog);
        Assert.False(world3.transform.Find("Collider").gameObject.activeSelf);
        Assert.Equal(1, SaveGame.GetInt(PlayerPrefsConstants.WORLD_3_IS_UNLOCKED));
        Assert.False(WorldManager.isAnimationOrCutsceneRunning);
        Assert.Equal(1, Played(SoundTypes.BridgeUnlock));
        // World 2 entry is now valid and the saved current world becomes 1.
        Hit(boundary, car);
        Assert.Contains("VALID: Entered World 2", Debug.Lines);
        Assert.Equal(1, SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_WORLD_INDEX));
        NoExceptions();
    }

    [Fact]
    public void AGateRisesWhenTheCarDrivesIn()
    {
        GateAnimationController gate = null;
        GameObject car = Enter(() =>
        {
            gate = OverworldScene.Zone<GateAnimationController>("Gate", Vector3.zero);
            // A two-second "Default Take" clip lets the test watch the gate play forward and then
            // stop.
            gate.gameObject.AddComponent<Animation>().AddClip(new AnimationClip { length = 2f }, "Default Take");
        });
        Hit(gate, car);
        Animation animation = gate.GetComponent<Animation>();
        Assert.True(animation.isPlaying);
        Assert.Equal(1f, animation["Default Take"].speed);
        // A second car, a cone coming or going, or the car leaving the lowered gate replays nothing.
        GameObject cone = new GameObject("Cone");
        // The cone needs a collider because Hit passes the object's Collider to the gate.
        cone.AddComponent<SphereCollider>();
        Hit(gate, car);
        EngineLoop.Run(2.5f);
        Assert.False(animation.isPlaying);
        // Leaving the raised gate sets the clip speed to -1, so it plays in reverse to lower the
        // gate.
        Hit(gate, car, "OnTriggerExit");
        Assert.Equal(-1f, animation["Default Take"].speed);
        Hit(gate, cone, "OnTriggerExit");
        EngineLoop.Run(2.5f);
        Hit(gate, cone);
        Hit(gate, car, "OnTriggerExit");
        EngineLoop.Step();
        Assert.False(animation.isPlaying);
        NoExceptions();
    }

    [Fact]
    public void ATutorialObstacleOpensOnceItsEventHasAChallengeDoneAndTheThirdUnlocksWorld1ForGood()
    {
        Action obstacles = () =>
        {
            foreach (Type type in new[] { typeof(TutorialObstacleDriftEvent3), typeof(TutorialObstacleDriftEvent1) })
            {
                GameObject go = new GameObject(type.Name);
                go.SetActive(false);
                // Each obstacle root starts inactive so its NumberCompleted and Model children
                // exist before the obstacle component wakes.
                OverworldScene.Child(go, "NumberCompleted").AddComponent<TextMesh>();
                OverworldScene.Child(go, "Model").AddComponent<Animator>();
                go.AddComponent(type);
                go.SetActive(true);
            }
        };
        // One challenge of Drift_Tutorial_3 is marked done and saved to disk, so it survives the
        // Restart below.
        SaveGame.SetInt(Leaderboard.Drift_Tutorial_3 + "_CHALLENGE_2", 1);
        SaveGame.Save();
        Enter(obstacles);
        EngineLoop.Run(1f); // left before it opens: it opens on the next visit
        Enter(obstacles);
        // On the second visit, 3.1 s are enough for the third obstacle to open, playing effect 10
        // once; the first tutorial obstacle stays shut.
        EngineLoop.Run(3.1f);
        Assert.Contains("Go", GameObject.Find("TutorialObstacleDriftEvent3").GetComponentInChildren<Animator>().triggerLog);
        Assert.Empty(GameObject.Find("TutorialObstacleDriftEvent1").GetComponentInChildren<Animator>().triggerLog);
        Assert.Equal(1, Played(10));

        // After Restart the scene is registered again before loading. WORLD_1_IS_UNLOCKED still
        // reads 1, so opening that obstacle saved it.
        Restart();
        OverworldScene.Register();
        Assert.Equal(1, SaveGame.GetInt(PlayerPrefsConstants.WORLD_1_IS_UNLOCKED, 0));
        Enter(obstacles);
        Animator animator = GameObject.Find("TutorialObstacleDriftEvent3").GetComponentInChildren<Animator>();
        // On later visits the obstacle is placed directly in its open TutorialObstacle state, with
        // no trigger fired.
        Assert.Empty(animator.triggerLog);
        Assert.Equal(Animator.StringToHash("TutorialObstacle"), animator.currentStateHash);
        NoExceptions();
    }

    [Fact]
    public void DrivingIntoADifficultyChangesTheCarAndTheUnderlines()
    {
        TutorialDifficultyChooser easy = null, hard = null;
        GameObject car = Enter(() =>
        {
            foreach (int difficulty in new[] { 0, 2 })
            {
                // Each chooser starts inactive so its difficulty and underline are set before it
                // wakes.
                GameObject go = new GameObject("Difficulty" + difficulty);
                go.SetActive(false);
                TutorialDifficultyChooser chooser = go.AddComponent<TutorialDifficultyChooser>();
                chooser.difficulty = difficulty;
                chooser.underlineObject = OverworldScene.Child(go, "Underline");
                go.SetActive(true);
                if (difficulty == 0) easy = chooser; else hard = chooser;
            }
        });
        // Neither underline shows until a chooser is driven into.
        Assert.False(easy.underlineObject.activeSelf || hard.underlineObject.activeSelf);
        Hit(hard, car);
        Assert.True(hard.underlineObject.activeSelf);
        // Choosing a difficulty moves the underline, so only the last chosen one stays on.
        Hit(easy, car);
        Assert.True(easy.underlineObject.activeSelf);
        Assert.False(hard.underlineObject.activeSelf);
        // Easy, difficulty 0, sets the car's max power to 370 and stability assist to 10; effect
        // 23 plays once per choice, twice in all.
        Assert.Equal(370f, car.GetComponent<Drivetrain>().maxPower);
        Assert.Equal(10, SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, 0));
        Assert.Equal(2, Played(23));
        NoExceptions();
    }
}
