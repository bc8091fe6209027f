/*
 * Builds an event scene and the car prefabs in code, using the names and hierarchy paths that the
 * game's lookups expect, and provides the EventTest base class that loads such a scene and drives
 * it. Register gives the engine one builder per scene index. The event builder calls Build, which
 * creates the cameras, HUD, overlays, optional waypoints and night lights, leaderboard pages and
 * the pre-game page. Child is the shared helper: it resolves or creates each segment of a slash
 * path, so repeated calls with one path return the same object. LoadEvent must run RegisterCars
 * and Register before it loads index EVENT.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

// What an event scene and the car prefab hold, with the names and hierarchy the game's code looks up.
public static class EventScene
{
    /// <summary>
    /// Scene build indices that LoadScene takes and that the tests compare with the active scene's
    /// buildIndex; Reloaded expects a restart to pass through LOADING and land back on EVENT.
    /// </summary>
    public const int LOADING = 3, OVERWORLD = 6, EVENT = 21, MAIN_MENU = 40;
    /// <summary>
    /// Number of waypoints Build lays out; Waypoint gives distinct corners only for indices 0 to
    /// WAYPOINTS-1.
    /// </summary>
    public const int WAYPOINTS = 4;

    // Registers the event scene (index 21) with the given initializer; night adds the night lights.
    public static void Register(Type initializer, bool waypoints = true, bool night = false)
    {
        // The loading scene gets its builder from MenuScene, while the overworld and main menu get
        // empty builders, so leaving the event reaches a scene with the right index but no
        // content.
        EngineLoop.RegisterScene(LOADING, "Loading", MenuScene.Loading);
        EngineLoop.RegisterScene(OVERWORLD, "Overworld", () => { });
        EngineLoop.RegisterScene(MAIN_MENU, "MainMenu", () => { });
        // The lambda captures the arguments and defers Build until the engine invokes this
        // builder, so every build of scene EVENT uses the same initializer, waypoints and night
        // settings.
        EngineLoop.RegisterScene(EVENT, "Event", () => Build(initializer, waypoints, night));
    }

    /// <summary>
    /// Registers one prefab per player car under Prefabs/Cars/&lt;name&gt;, plus the scrape sparks
    /// effect. All of them are children of one inactive holder, so every prefab is inactive in the
    /// hierarchy while it is built and while it stays registered.
    /// </summary>
    public static void RegisterCars()
    {
        GameObject holder = new GameObject("prefabs");
        holder.SetActive(false);
        foreach (string car in new[] { "Player_AE86", "Player_Supra", "Player_E30", "Player_240", "Player_AE71", "Player_MINIVAN" })
        {
            Resources.Register("Prefabs/Cars/" + car, Car(Child(holder, car)));
        }
        Child(holder, "ScrapeSparks").AddComponent<ParticleSystem>();
        // This second Child call with the same path finds the object made on the line above
        // instead of creating another, so the registered prefab is the one holding the
        // ParticleSystem.
        Resources.Register("Prefabs/CarEffects/ScrapeSparks", Child(holder, "ScrapeSparks"));
    }

    // What every car prefab holds: the tag, the physics, the camera target, the body's meshes and the liveries' parent.
    public static GameObject CarBase(GameObject car)
    {
        car.tag = "Car";
        car.AddComponent<Rigidbody>();
        car.AddComponent<Drivetrain>();
        car.AddComponent<CarDynamics>();
        car.AddComponent<Axles>();
        Child(car, "CameraTarget");
        // Child creates the Body and Mesh levels on the way down; Car later resolves the same
        // Body/Mesh/Body path to add LoadCarColor beside this MeshRenderer.
        Child(car, "Body/Mesh/Body").AddComponent<MeshRenderer>();
        Child(car, "Body/Mesh/Misc").AddComponent<MeshRenderer>();
        Child(car, "Body/Liveries");
        return car;
    }

    /// <summary>
    /// A player car is CarBase plus control, a root SphereCollider (the one
    /// Car.GetComponent&lt;Collider&gt;() in the tests returns), a Collider child whose
    /// SphereCollider the crash test uses as the nose contact, four wheels, two headlights and
    /// engine audio.
    /// </summary>
    static GameObject Car(GameObject car)
    {
        CarBase(car);
        car.AddComponent<AxisCarController>();
        car.AddComponent<SphereCollider>();
        Child(car, "Collider").AddComponent<SphereCollider>();
        car.AddComponent<PlayerCollider>();
        Child(car, "Information");
        Child(car, "Body/Mesh/Body").AddComponent<LoadCarColor>();
        foreach (string wheel in new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" })
        {
            Child(car, "Body/Wheels/" + wheel).AddComponent<Wheel>();
        }
        // These two are the only Lights in a car prefab, which the night test relies on when it
        // takes the first two from GetComponentsInChildren.
        Child(car, "Headlights/Left").AddComponent<Light>();
        Child(car, "Headlights/Right").AddComponent<Light>();
        GameObject audio = Child(car, "Engine");
        audio.tag = "CarAudio";
        audio.AddComponent<AudioSource>();
        return car;
    }

    static void Build(Type initializer, bool waypoints, bool night)
    {
        new GameObject("Initializer").AddComponent(initializer);
        new GameObject("GameEntryPoint").AddComponent<GameEntryPoint>();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        // The high-pass filter starts disabled; the pause test expects pausing to enable it
        // together with BlurOptimized and resuming to disable both again.
        cam.AddComponent<AudioHighPassFilter>().enabled = false;
        cam.AddComponent<BlurOptimized>();
        cam.AddComponent<ChromaticaBase>();
        cam.AddComponent<Camera>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // Spawn point for the player car; the boot theory asserts the car sits exactly at
        // (0,0,-1).
        new GameObject("PlayerSpawnPositionNew").transform.position = new Vector3(0f, 0f, -1f);
        Hud();
        Child(null, "WarningGameOverlay");
        // Wrong-way timer text that the lap tests read; they expect the game to show and hide
        // WarningGameHUD/Warning itself.
        Child(null, "WarningGameHUD/Warning/WrongDirection/timer").AddComponent<Text>();
        if (waypoints)
        {
            GameObject wps = new GameObject("Waypoints");
            for (int i = 0; i < WAYPOINTS; i++)
            {
                GameObject wp = Child(wps, "WP" + i);
                wp.tag = "Waypoint";
                wp.transform.position = Waypoint(i);
            }
            // DirectionChecker is added only after every tagged WP child exists, because on an
            // active object a component's Awake runs as it is added.
            wps.AddComponent<DirectionChecker>();
        }

        GameObject screens = new GameObject("PreGameScreens");
        GameObject guiCam = Child(screens, "Camera");
        guiCam.AddComponent<Camera>();
        Child(screens, "Canvas/Leaderboard/CameraTarget");
        guiCam.AddComponent<PreGameCameraMover>();
        guiCam.AddComponent<PreGameNavigation>();
        // Built only with night set, which is used by the mode 5 theory row and the night test;
        // that test compares SpotLightNight under the GUI camera against the headlights.
        if (night)
        {
            Child(screens, "DirectionalLightNight").AddComponent<Light>();
            Child(screens, "Camera/DirectionalLightNight2").AddComponent<Light>();
            Child(screens, "Camera/SpotLightNight").AddComponent<Light>();
            new GameObject("TheDarkKnightManager").AddComponent<TheDarkKnightManager>();
        }

        GameObject board = new GameObject("LeaderboardManager");
        LeaderboardScene.Page(board);
        board.AddComponent<LeaderboardScreenUpdater>();
        LeaderboardScene.Challenges("Challenges");
        LeaderboardScene.Challenges("ChallengesPauseScreen");

        Overlays();
        GameObject replay = new GameObject("ReplayOverlay");
        Child(replay, "Canvas").AddComponent<Canvas>();

        // The pre-game screen is the canvas page the GUI camera moves to.
        GameObject pre = Child(screens, "Canvas/PreGame");
        // The page is deactivated while its children, icon fields and listeners are set up, and
        // reactivated at the end, so the components added here wake only once the whole page is
        // wired.
        pre.SetActive(false);
        Child(pre, "CameraTarget").transform.position = new Vector3(30f, 0f, 10f);
        Child(pre, "Navigation/Play").AddComponent<Button>();
        Child(pre, "PostGameNavigation/Retry").AddComponent<Button>();
        Child(pre, "PostGameNavigation/Exit").AddComponent<Button>();
        Child(pre, "LevelInfo/GameMode").AddComponent<Text>();
        Child(pre, "LevelInfo/TrackName").AddComponent<Text>();
        foreach (string info in new[] { "Score", "PersonalBest", "Rank" })
        {
            Child(pre, "ScoreInfo/" + info + "/Value").AddComponent<Text>();
        }
        ShowGhostDownloadStatus status = pre.AddComponent<ShowGhostDownloadStatus>();
        foreach (string icon in new[] { "PreGame_DownloadingIconSelected", "PreGame_DownloadingIconDeSelected", "PreGame_DownloadFailedIconSelected", "PreGame_DownloadFailedIconDeSelected",
            "PostGame_DownloadingIconSelected", "PostGame_DownloadingIconDeSelected", "PostGame_DownloadFailedIconSelected", "PostGame_DownloadFailedIconDeSelected" })
        {
            // Assigns each icon Image to the public field of the same name by reflection; a name
            // with no matching public field makes GetField return null and SetValue throw.
            typeof(ShowGhostDownloadStatus).GetField(icon).SetValue(status, Child(pre, "Ghost/" + icon).AddComponent<Image>());
        }
        PreGameScreen screen = pre.AddComponent<PreGameScreen>();
        // The buttons' OnClick as the scene wires them.
        Child(pre, "Navigation/Play").GetComponent<Button>().onClick.AddListener(screen.Play);
        Child(pre, "PostGameNavigation/Retry").GetComponent<Button>().onClick.AddListener(screen.Play);
        // Exit goes through PreGameNavigation, reached via the captured GUI camera object.
        Child(pre, "PostGameNavigation/Exit").GetComponent<Button>().onClick.AddListener(() => guiCam.GetComponent<PreGameNavigation>().GoToOverworld());
        pre.SetActive(true);
    }

    // The in-game HUD the level manager and the points managers find.
    public static void Hud()
    {
        Child(null, "InGameOverlay/Canvas/SafeRegionScale/GearDisplay/label").AddComponent<Text>();
        new GameObject("GUI_Points").AddComponent<Text>();
        GameObject added = new GameObject("GUI_Points_Added");
        added.AddComponent<Text>();
        added.AddComponent<ShakeText>();
        Child(null, "TimeLaps/GUI_Laps_Time").AddComponent<Text>();
        Child(null, "TimeLaps/label").AddComponent<Text>();
    }

    // The pause screen with its buttons, the countdown and the game-over banner.
    public static void Overlays()
    {
        GameObject pause = new GameObject("LevelPauseOverlay");
        Child(pause, "Canvas").AddComponent<Canvas>();
        Child(pause, "Canvas/SafeRegionScale/LevelInfo/GameModeLabel").AddComponent<Text>();
        Child(pause, "Canvas/SafeRegionScale/LevelInfo/LevelLabel").AddComponent<Text>();
        pause.AddComponent<PauseAnimation>();
        LevelPauseScreen pauseScreen = pause.AddComponent<LevelPauseScreen>();
        Child(pause, "Canvas/SafeRegionScale/Screens/Continue").AddComponent<Button>().onClick.AddListener(pauseScreen.Continue);
        Child(pause, "Canvas/SafeRegionScale/Screens/Restart").AddComponent<Button>().onClick.AddListener(pauseScreen.Restart);
        Child(pause, "Canvas/SafeRegionScale/Screens/Finish").AddComponent<Button>().onClick.AddListener(pauseScreen.Finish);
        GameObject countdown = new GameObject("CountdownOverlay");
        // The countdown object is also built inactive, so CountdownTimer wakes with timerDisplay
        // and TheGameObject already assigned.
        countdown.SetActive(false);
        CountdownTimer timer = countdown.AddComponent<CountdownTimer>();
        timer.timerDisplay = Child(countdown, "Timer").AddComponent<Text>();
        timer.TheGameObject = Child(countdown, "Banner");
        countdown.SetActive(true);
        // The banner is a plain child; the game-over test expects the game to show it when the
        // event ends and hide it at post-game.
        GameObject gameOver = Child(null, "GameOverOverlay/Canvas");
        Child(gameOver, "Banner");
        gameOver.AddComponent<GameOverOverlay>();
    }

    // The track: four waypoints round a square, WP0 at the finish line.
    public static Vector3 Waypoint(int i)
    {
        // Worked values: i=0 gives (0,0,0), 1 gives (100,0,0), 2 gives (100,0,100) and 3 gives
        // (0,0,100); any i of 4 or more gives (0,0,100), and a negative i gives (0,0,0).
        return new Vector3(i == 1 || i == 2 ? 100f : 0f, 0f, i >= 2 ? 100f : 0f);
    }

    /// <summary>
    /// Walks a slash-separated path from parent, reusing each segment that exists, creating any
    /// that doesn't, and returning the last one. With a null parent, the first segment is looked up
    /// with GameObject.Find, which matches active objects only and not only scene roots. Under a
    /// parent, Transform.Find checks direct children, including inactive ones, which is how Build
    /// keeps adding to the inactive PreGame page.
    /// </summary>
    public static GameObject Child(GameObject parent, string path)
    {
        Transform at = parent == null ? null : parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform next = null;
            if (at != null) next = at.Find(name);
            else { GameObject root = GameObject.Find(name); next = root == null ? null : root.transform; }
            if (next == null)
            {
                next = new GameObject(name).transform;
                // A new first segment with no parent stays at the scene root; every later segment
                // is parented under the one before it.
                if (at != null) next.SetParent(at);
            }
            at = next;
        }
        return at.gameObject;
    }
}

// Base of the event tests: boots, registers the event scene and loads it up to the pre-game screen.
public abstract class EventTest : GameTest
{
    /// <summary>
    /// Level reads the static GameEntryPoint.levelManager, so it is null until an entry point has
    /// made a level manager; Car dereferences it and throws before then.
    /// </summary>
    protected static LevelManager Level { get { return GameEntryPoint.levelManager; } }
    protected static GameObject Car { get { return Level.playerManager.PlayerObject; } }

    protected void LoadEvent(Type initializer, bool waypoints = true, bool night = false)
    {
        // Boot runs only when the active scene is not the startup-flags scene.
        if (SceneManager.GetActiveScene().buildIndex != (int)Platform.SceneIndex.FLAGS_INITIAL_STARTUP) Boot();
        // Cars are registered first because the spawned player is a clone of a registered
        // Prefabs/Cars prefab, as the boot theory's Player_E30(Clone) shows.
        EventScene.RegisterCars();
        EventScene.Register(initializer, waypoints, night);
        SceneManager.LoadScene(EventScene.EVENT);
        // Fails the test if, within 5 s, no level manager exists or the state has not reached
        // PREGAME.
        Assert.True(EngineLoop.RunUntil(() => Level != null && GameStates.currentState == GameStates.CURRENT_STATE.PREGAME, 5f));
        EngineLoop.Run(0.5f);
    }

    protected static void Click(string path)
    {
        // Invokes the listeners directly rather than through pointer input. A path that matches no
        // active object makes GameObject.Find return null, and the call throws.
        GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
    }

    protected static void Race()
    {
        Click("PreGame/Navigation/Play");
        // Play moves the state to COUNTDOWN at once; the countdown must then reach RUNNING within
        // 10 s.
        Assert.True(EngineLoop.RunUntil(() => GameStates.currentState == GameStates.CURRENT_STATE.RUNNING, 10f));
    }

    protected static void WaitForPostGame()
    {
        // Post-game counts as reached when the Retry button is active and AutoFade has stopped
        // fading.
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("PreGame/PostGameNavigation/Retry") != null && !AutoFade.Fading, 10f));
    }

    // The event scene loaded again through the loading scene.
    protected static void Reloaded()
    {
        // The wait for LOADING has to come first: the active scene is already EVENT before a
        // restart, so checking only for EVENT could pass before the reload had begun.
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == EventScene.LOADING, 5f));
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == EventScene.EVENT && Level != null, 10f));
        EngineLoop.Run(0.1f);
    }

    protected static int EffectPlays(int effect)
    {
        // PlayCount is cumulative on the effect's AudioSource, so tests either expect absolute
        // totals after loading or compare against a baseline read earlier.
        return GameObject.Find("singletons/AudioSingleton/Effect" + effect).GetComponent<AudioSource>().PlayCount;
    }

    protected static void Press(string action)
    {
        // The button is held down for exactly one engine step. Two Press calls in a row are
        // therefore two separate presses on consecutive steps, and the last release is seen only
        // at the next step.
        Rewired.ReInput.players.GetPlayer(0).SetButton(action, true);
        EngineLoop.Step();
        Rewired.ReInput.players.GetPlayer(0).SetButton(action, false);
    }

    protected static void AssertNoExceptions()
    {
        // Passes when no logged line starts with "Exception", since List.Find returns null when
        // nothing matches.
        Assert.Null(Debug.Lines.Find(l => l.StartsWith("Exception")));
    }
}
