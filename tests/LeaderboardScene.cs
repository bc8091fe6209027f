/*
 * Builds the scenes the leaderboard tests load out of plain GameObjects. Register ties the
 * loading, event and main menu indices to builder callbacks, and files smoke, tire and car prefabs
 * with Resources under the paths the game loads them from. Page, Challenges and Option lay out
 * named child hierarchies through Child so that lookups by path succeed, and Cell, ReplayShown and
 * Status read them back for assertions. LeaderboardEventTest builds on GameTest: BootForEvent must
 * come before LoadEvent, and LoadEvent before PlayEvent or PreGame().Play(), since each needs what
 * the previous one set up.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Steamworks;
using TMPro;
using UnityEngine.SceneManagement;
using Xunit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

// What the leaderboard page, a driftkhana event scene, the loading scene and the car prefabs hold,
// with the names the game's code looks up.
public static class LeaderboardScene
{
    /// <summary>
    /// Build indices given to SceneManager.LoadScene. EVENT_NAME is both the event scene's name and
    /// the levelName that Replay writes, so seeded replays name the scene they belong to.
    /// </summary>
    public const int LOADING = 3, EVENT = 12, MAIN_MENU = 40;
    public const string EVENT_NAME = "W2DA01_GooberTrack_GooberHappyLoop";

    /// <summary>
    /// Called after Boot, since GameTest's constructor registers only the boot scenes. The prefab
    /// holder is inactive so the car and effect objects kept under it stay idle while held.
    /// </summary>
    public static void Register()
    {
        EngineLoop.RegisterScene(LOADING, "Loading", () => new GameObject("LoadingScreen").AddComponent<LoadingScreen>());
        EngineLoop.RegisterScene(EVENT, EVENT_NAME, BuildEvent);
        EngineLoop.RegisterScene(MAIN_MENU, "MainMenu", () =>
        {
            Camera();
            MenuScene.MainMenu();
            Page(new GameObject("LeaderboardPage")); // the menu's LeaderboardScreenUpdater spawns itself
            Challenges("Challenges");
            GameObject events = new GameObject("EventList");
            // The event list stays inactive while its two options are wired to each other and the
            // track image is set, then is activated, so both wake with their cross references
            // already filled.
            events.SetActive(false);
            ModeSelectOptions mode = Option<ModeSelectOptions>(events, "Mode");
            // The event option gets TextMeshPro labels (textMesh true), which the menu test reads
            // back as TMPro.TextMeshPro.
            LeaderboardSelectOptions select = Option<LeaderboardSelectOptions>(events, "Event", true);
            select.modeSelectOption = mode;
            mode.levelSelectOption = select;
            select.trackImage = Child(events, "Track").AddComponent<Image>();
            events.SetActive(true);
        });
        GameObject holder = new GameObject("prefabs");
        holder.SetActive(false);
        foreach (string effect in new[] { "WhiteSmoke", "WhiteSmokeNight", "TireChunks" })
        {
            // Each effect is made under the inactive holder, then fetched back by name so
            // Resources holds the GameObject itself.
            Child(holder, effect).AddComponent<ParticleSystem>();
            Resources.Register("Prefabs/CarEffects/" + effect, holder.transform.Find(effect).gameObject);
        }
        foreach (string car in new[] { "Player_AE86", "Player_E30" })
        {
            // Both cars get the same parts from Car; only the registered name differs.
            Resources.Register("Prefabs/Cars/" + car, Car(Child(holder, car)));
        }
    }

    /// <summary>
    /// Adds driving, sound, setup, arcade and smoke components to EventScene's car base, plus an
    /// Information child, which the ghost test expects to find inactive on a ghost car.
    /// </summary>
    static GameObject Car(GameObject car)
    {
        EventScene.CarBase(car);
        car.AddComponent<AxisCarController>();
        car.AddComponent<SoundController>();
        car.AddComponent<Setup>();
        car.AddComponent<Arcader>();
        car.AddComponent<Smoke>();
        Child(car, "Information");
        return car;
    }

    // The leaderboard page: eight rows under the entries parent, the status panel with its label.
    public static GameObject Page(GameObject parent)
    {
        // Returns the Entries object, which carries WatchReplayFromLeaderboard; Cell and
        // ReplayShown later read only the Selected copy of each row.
        GameObject entries = Child(parent, "Entries");
        entries.AddComponent<WatchReplayFromLeaderboard>();
        for (int i = 1; i <= 8; i++)
        {
            foreach (string state in new[] { "Selected", "DeSelected" })
            {
                foreach (string column in new[] { "Rank", "Name", "Car", "Score" })
                {
                    // For example, row 3, state Selected and column Name give the path
                    // Row3/Selected/Name.
                    Child(entries, "Row" + i + "/" + state + "/" + column).AddComponent<Text>();
                }
                Child(entries, "Row" + i + "/" + state + "/ReplayEnabled").AddComponent<Image>();
                Child(entries, "Row" + i + "/" + state + "/ReplayDisabled").AddComponent<Image>();
            }
        }
        // Status reads this label's text; the filter option added next is the one tests advance
        // with FilterOptions.Next.
        Child(parent, "StatusPanel/ErrorLabel/Text").AddComponent<Text>();
        Option<FilterOptions>(parent, "Filter");
        return entries;
    }

    public static Text Cell(int row, string column)
    {
        // Cell(1, "Name") finds Row1 by name and then its Selected/Name text.
        return GameObject.Find("Row" + row).transform.Find("Selected/" + column).GetComponent<Text>();
    }

    public static bool ReplayShown(int row)
    {
        // The tests expect true for an entry seeded with a replay and false for one without.
        return GameObject.Find("Row" + row).transform.Find("Selected/ReplayEnabled").GetComponent<Image>().enabled;
    }

    public static string Status()
    {
        GameObject panel = GameObject.Find("StatusPanel");
        // Null once the status panel has been deactivated, because GameObject.Find skips inactive
        // objects; the tests take that null to mean loading finished with no error.
        return panel == null ? null : panel.transform.Find("ErrorLabel/Text").GetComponent<Text>().text;
    }

    static Camera Camera()
    {
        GameObject cam = new GameObject("Main Camera");
        // The MainCamera tag makes Camera.main resolve to this camera.
        cam.tag = "MainCamera";
        cam.AddComponent<AudioHighPassFilter>();
        cam.AddComponent<BlurOptimized>();
        cam.AddComponent<ChromaticaBase>();
        return cam.AddComponent<Camera>();
    }

    // A driftkhana event (mode 1, board 5): what GameEntryPoint, the level manager and the pre-game screen find.
    static void BuildEvent()
    {
        // GameEntryPoint is made first; LoadEvent waits for its levelManager and for the pre-game
        // screen laid out later in this builder.
        new GameObject("GameEntryPoint").AddComponent<GameEntryPoint>();
        Camera();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // Replay starts its keys from this same position (10, 0, 5), so a seeded ghost begins at
        // the spawn point.
        new GameObject("PlayerSpawnPositionNew").transform.position = new Vector3(10f, 0f, 5f);
        EventScene.Hud();
        // With a null parent the path starts at the scene root, so PreGameScreens is made once and
        // reused by the later paths.
        GameObject guiCam = Child(null, "PreGameScreens/Camera");
        guiCam.AddComponent<Camera>();
        Child(null, "PreGameScreens/Canvas/Leaderboard/CameraTarget");
        Page(new GameObject("LeaderboardManager"));
        // The updater goes on the page's own root, beside the Entries and StatusPanel children it
        // fills.
        GameObject.Find("LeaderboardManager").AddComponent<LeaderboardScreenUpdater>();
        Challenges("Challenges");
        // Only the screen named Challenges uses TextMeshPro; the pause screen gets TextMeshProUGUI
        // labels.
        Challenges("ChallengesPauseScreen");
        EventScene.Overlays();
        GameObject replay = new GameObject("ReplayOverlay");
        Child(replay, "Canvas").AddComponent<Canvas>();
        replay.AddComponent<ReplayControlsOverlay>();
        Child(replay, "Canvas/Progress").AddComponent<Image>().gameObject.AddComponent<ReplayProgressBar>();
        // Every button field of TouchReplayControls is filled, all on one object, so none is left
        // null.
        TouchReplayControls touch = Child(replay, "Canvas/Touch").AddComponent<TouchReplayControls>();
        touch.playPause = touch.gameObject.AddComponent<Rewired.ComponentControls.TouchButton>();
        touch.changeCamera = touch.gameObject.AddComponent<Rewired.ComponentControls.TouchButton>();
        touch.back = touch.gameObject.AddComponent<Rewired.ComponentControls.TouchButton>();
        touch.hide = touch.gameObject.AddComponent<Rewired.ComponentControls.TouchButton>();
        touch.fastForward = touch.gameObject.AddComponent<Rewired.ComponentControls.TouchButton>();
        touch.rewind = touch.gameObject.AddComponent<Rewired.ComponentControls.TouchButton>();
        touch.show = touch.gameObject.AddComponent<Rewired.ComponentControls.TouchRegion>();

        GameObject pre = Child(null, "PreGameScreens/Canvas/PreGame");
        // PreGame stays inactive until its children, icons and options are in place; it is
        // activated at the end so its components wake with every reference set.
        pre.SetActive(false);
        Child(pre, "CameraTarget");
        Child(pre, "Navigation/Play");
        pre.transform.Find("Navigation").gameObject.AddComponent<PreGameNavigation>();
        Child(pre, "PostGameNavigation/Retry");
        pre.transform.Find("PostGameNavigation").gameObject.AddComponent<PreGameNavigation>();
        Child(pre, "LevelInfo/GameMode").AddComponent<Text>();
        Child(pre, "LevelInfo/TrackName").AddComponent<Text>();
        foreach (string info in new[] { "Score", "PersonalBest", "Rank" })
        {
            Child(pre, "ScoreInfo/" + info + "/Value").AddComponent<Text>();
        }
        // Each of the eight icon fields gets its own Image, one per pre and post game, downloading
        // or failed, selected or deselected.
        ShowGhostDownloadStatus status = pre.AddComponent<ShowGhostDownloadStatus>();
        status.PreGame_DownloadingIconSelected = Child(pre, "Ghost/PreDownloading").AddComponent<Image>();
        status.PreGame_DownloadingIconDeSelected = Child(pre, "Ghost/PreDownloadingDe").AddComponent<Image>();
        status.PreGame_DownloadFailedIconSelected = Child(pre, "Ghost/PreFailed").AddComponent<Image>();
        status.PreGame_DownloadFailedIconDeSelected = Child(pre, "Ghost/PreFailedDe").AddComponent<Image>();
        status.PostGame_DownloadingIconSelected = Child(pre, "Ghost/PostDownloading").AddComponent<Image>();
        status.PostGame_DownloadingIconDeSelected = Child(pre, "Ghost/PostDownloadingDe").AddComponent<Image>();
        status.PostGame_DownloadFailedIconSelected = Child(pre, "Ghost/PostFailed").AddComponent<Image>();
        status.PostGame_DownloadFailedIconDeSelected = Child(pre, "Ghost/PostFailedDe").AddComponent<Image>();
        pre.AddComponent<PreGameScreen>();
        // The ghost tests step this option with Next or PrevGhostFilter; the choice is saved as
        // SELECTED_GHOST_FILTER.
        Option<GhostFilterOptions>(pre, "GhostFilter");
        pre.SetActive(true);
        // The camera mover is added last, after PreGame is active, on the GUI camera made above.
        guiCam.AddComponent<PreGameCameraMover>();
    }

    public static void Challenges(string screen)
    {
        // Five challenges per screen, each a Challenge object holding a Label with Complete and
        // InComplete siblings beside it.
        for (int i = 1; i <= 5; i++)
        {
            GameObject label = Child(null, screen + "/Challenge" + i + "/Label");
            if (screen == "Challenges") label.AddComponent<TextMeshPro>(); else label.AddComponent<TextMeshProUGUI>();
            Child(label.transform.parent.gameObject, "Complete");
            Child(label.transform.parent.gameObject, "InComplete");
        }
    }

    // An option row: Selected|DeSelected with arrows and label, the option with its Prev and Next.
    public static T Option<T>(GameObject parent, string name, bool textMesh = false) where T : Option
    {
        GameObject row = Child(parent, name);
        foreach (string state in new[] { "Selected", "DeSelected" })
        {
            Child(row, state + "/LArrow");
            Child(row, state + "/RArrow");
            if (textMesh) Child(row, state + "/Label").AddComponent<TextMeshPro>(); else Child(row, state + "/Label").AddComponent<Text>();
        }
        GameObject option = Child(row, "Option");
        Child(option, "Prev");
        Child(option, "Next");
        // The Option object is disabled while the component is added and parentGameobject set,
        // then put back to its former state, so the component's start-up already sees its row.
        bool active = option.activeSelf;
        option.SetActive(false);
        T t = option.AddComponent<T>();
        t.parentGameobject = row;
        option.SetActive(active);
        return t;
    }

    // Makes (or finds) the chain of objects named by a path under parent and returns the last.
    public static GameObject Child(GameObject parent, string path)
    {
        return EventScene.Child(parent, path);
    }
}

// Base of the leaderboard and replay tests: boots for the driftkhana event and plays it.
public abstract class LeaderboardEventTest : GameTest
{
    /// <summary>
    /// The Steam board name the tests read and seed for the event's board 5.
    /// </summary>
    protected const string BOARD = "Driftkhana_Track_1";
    /// <summary>
    /// The player's Steam ID, read once from SteamUser when the class is first used.
    /// </summary>
    protected static readonly ulong Me = SteamUser.GetSteamID().m_SteamID;

    /// <summary>
    /// Boot runs first so the save exists; the settings written afterwards pick the mode, board,
    /// car and ghost filter the event reads when LoadEvent loads it.
    /// </summary>
    protected void BootForEvent(int car = 0, int ghostFilter = 0)
    {
        Boot();
        LeaderboardScene.Register();
        SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, 1);
        SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 5);
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_CAR, car);
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_GHOST_FILTER, ghostFilter);
    }

    protected static void LoadEvent()
    {
        SceneManager.LoadScene(LeaderboardScene.EVENT);
        // Waits up to 5 seconds of engine time for the level manager and the pre-game screen, then
        // runs half a second more before returning.
        Assert.True(EngineLoop.RunUntil(() => GameEntryPoint.levelManager != null && PreGame() != null, 5f));
        EngineLoop.Run(0.5f);
    }

    protected static PreGameScreen PreGame()
    {
        // Null until GameEntryPoint has a level manager.
        return GameEntryPoint.levelManager == null ? null : GameEntryPoint.levelManager.screenManager.pregameScreen;
    }

    // Plays the event: Play, the countdown, some driving (the car moved along z), then the time runs out.
    protected static void PlayEvent(int points)
    {
        PreGame().Play();
        Assert.True(EngineLoop.RunUntil(() => GameStates.currentState == GameStates.CURRENT_STATE.RUNNING, 10f));
        Rewired.ReInput.players.GetPlayer(0).SetAxis("Vertical", 1f);
        Transform car = GameEntryPoint.levelManager.playerManager.PlayerObject.transform;
        // 480 steps of 0.5 along z move the car 240 units from where it started, so the recorded
        // replay's last key lies further along z than its first.
        for (int i = 0; i < 480; i++)
        {
            car.position += new Vector3(0f, 0f, 0.5f);
            EngineLoop.Step();
        }
        // The score is set directly and the duration set to 200; the test then expects GAME_OVER
        // within 2 seconds and the post-game navigation once any fade has ended.
        GameEntryPoint.levelManager.pointsManager.totalPoints = points;
        ((GymkhanaLevelManager)GameEntryPoint.levelManager).currentLevelDuration = 200f;
        Assert.True(EngineLoop.RunUntil(() => GameStates.currentState == GameStates.CURRENT_STATE.GAME_OVER, 2f));
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("PreGame/PostGameNavigation") != null && !AutoFade.Fading, 10f));
    }

    // A replay of the event as the game writes it: car, and keys along +x from the spawn point.
    protected static byte[] Replay(int car, int keys = 40)
    {
        ReplayManager.ReplayData data = new ReplayManager.ReplayData { carIndex = car, levelName = LeaderboardScene.EVENT_NAME, keys = new List<ReplayManager.ReplayKey_Car>() };
        for (int i = 0; i < keys; i++)
        {
            // One key per frame, each one unit further along +x; key 4 sits at (14, 0, 5).
            // Throttle 127 and gear 2 are the same in every key.
            data.keys.Add(new ReplayManager.ReplayKey_Car { frame = i, position = new ReplayManager.Vector3Serializer(new Vector3(10f + i, 0f, 5f)), throttleInput = 127, gear = 2 });
        }
        MemoryStream stream = new MemoryStream();
        new XmlSerializer(typeof(ReplayManager.ReplayData)).Serialize(stream, data);
        // The XML bytes are gzip-compressed as a single buffer.
        return Ionic.Zlib.GZipStream.CompressBuffer(stream.ToArray());
    }

    protected static void AssertNoExceptions()
    {
        // Scans every line Debug recorded during the test for one starting with Exception.
        Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));
    }

}
