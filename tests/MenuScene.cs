// Builders for the objects the menu scenes hold (splash, loading screen, main menu canvas, event
// selection, garage), with the names and hierarchy the menu code looks up.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MenuScene
{
    /// <summary>
    /// Build indices the tests register scenes under and compare with the active scene's build
    /// index.
    /// </summary>
    public const int SPLASH = 2, LOADING = 3, OVERWORLD = 6, MAIN_MENU = 40, GARAGE = 41;

    /// <summary>
    /// Paths with slashes, such as "Settings/CameraTarget", are passed unchanged to
    /// EventScene.Child.
    /// </summary>
    public static GameObject Child(GameObject parent, string path)
    {
        return EventScene.Child(parent, path);
    }

    public static SplashScreen_ Splash() => new SplashScreen_();

    public class SplashScreen_
    {
        public AbsoluteDriftGame.SplashScreen screen;
        /// <summary>
        /// In Unity a component added to an inactive object gets its Awake only when the object is
        /// activated. Keeping the object off until the end means the SplashScreen starts with
        /// anyKeyToEnter and fadeInHack already set.
        /// </summary>
        public SplashScreen_()
        {
            GameObject go = new GameObject("SplashScreen");
            go.SetActive(false);
            screen = go.AddComponent<AbsoluteDriftGame.SplashScreen>();
            screen.anyKeyToEnter = new GameObject("PressAnyKey").AddComponent<RectTransform>();
            screen.fadeInHack = new GameObject("FadeInHack").AddComponent<RawImage>();
            go.SetActive(true);
        }
    }

    // Scene 3: the loading screen and its hint text.
    public static void Loading()
    {
        new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
        GameObject hint = new GameObject("Hint");
        hint.AddComponent<Text>();
        hint.AddComponent<GUI_LoadingScreenHint>();
    }


    public static string Label(Option option)
    {
        // Reads the shown value from the option's "Selected/Label" child. It uses a UI Text when
        // one is there and otherwise a TextMeshPro, so the tests can compare either kind against
        // localized strings.
        Transform label = option.parentGameobject.transform.Find("Selected/Label");
        Text text = label.GetComponent<Text>();
        return text != null ? text.text : label.GetComponent<TMPro.TextMeshPro>().text;
    }

    /// <summary>
    /// Order matters here. MainMenu puts each page's CameraTarget at x = 100 * index, and the tests
    /// compute expected camera positions from Array.IndexOf into this array. For example,
    /// "SelectEvent" is index 2, so its target is at x 200.
    /// </summary>
    public static readonly string[] Pages = { "Settings", "MainMenu", "SelectEvent", "SelectCar", "Challenges", "Leaderboard", "Credits", "Controls", "ResetProgress", "Audio", "Graphics", "ViewControls", "Controls/PC/KeyboardControls", "Controls/PC/XboxControls", "Controls/PC/PS4Controls" };

    // Scene 40: the menu canvas with a camera target per page 100 units apart, the camera, the event system.
    public static CameraMover MainMenu()
    {
        GameObject canvas = new GameObject("Canvas");
        for (int i = 0; i < Pages.Length; i++)
        {
            Child(canvas, Pages[i] + "/CameraTarget").transform.position = new Vector3(100 * i, 0, 0);
        }
        // These children get no CameraTarget and no position; they only make the paths exist.
        Child(canvas, "Settings/Consoles");
        Child(canvas, "Controls/PS4");
        Child(canvas, "Controls/XBone");
        new GameObject("EventSystem").AddComponent<EventSystem>();

        GameObject camera = new GameObject("Camera");
        // Same pattern as the splash screen: the camera stays inactive until CameraMover's
        // first-selected objects and CheckCameraPosition's link are set.
        camera.SetActive(false);
        camera.AddComponent<Camera>();
        CameraMover mover = camera.AddComponent<CameraMover>();
        mover.MainMenuFirstSelected = new GameObject("PlayButton");
        mover.SettingsFirstSelected = new GameObject("AudioButton");
        mover.SelectEventFirstSelected = new GameObject("ModeOption");
        // CheckCameraPosition is given the same mover instance that MainMenu returns.
        camera.AddComponent<CheckCameraPosition>().cameraMover = mover;
        camera.SetActive(true);
        new GameObject("MainMenuNavigation").AddComponent<MainMenuNavigation>();
        return mover;
    }

    // The leaderboard panel LeaderboardScreenUpdater fills, and the event's challenge list.
    public static void LeaderboardAndChallenges()
    {
        LeaderboardScene.Page(new GameObject("LeaderboardPage"));
        LeaderboardScene.Challenges("Challenges");
    }

    public static LeaderboardSelectOptions EventSelection()
    {
        // Builds on the full main menu and the leaderboard and challenge objects, so the
        // select-event page has the camera, the event system and the panels it drives.
        MainMenu();
        LeaderboardAndChallenges();
        // The page stays inactive until the mode and event options are linked and the image and
        // navigation are wired, so activation finds them complete.
        GameObject page = new GameObject("SelectEventPage");
        page.SetActive(false);
        ModeSelectOptions mode = LeaderboardScene.Option<ModeSelectOptions>(page, "Mode", true);
        LeaderboardSelectOptions events = LeaderboardScene.Option<LeaderboardSelectOptions>(page, "Event", true);
        // The link is set in both directions; the tests reach the mode picker only through
        // events.modeSelectOption.
        mode.levelSelectOption = events;
        events.modeSelectOption = mode;
        events.trackImage = new GameObject("TrackImage").AddComponent<Image>();
        LeaderboardMenuNavigation navigation = new GameObject("LeaderboardMenuNavigation").AddComponent<LeaderboardMenuNavigation>();
        navigation.lso = events;
        page.SetActive(true);
        return events;
    }

    // Scene 41: the garage with the livery option and the displayed car's liveries and body.
    public static LiverySelectOptions Garage()
    {
        new GameObject("GarageMenuNavigation").AddComponent<GarageMenuNavigation>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject liveries = new GameObject("Liveries");
        // Creates Livery1 to Livery3; the garage test expects only the selected one to stay
        // findable after a change.
        for (int i = 1; i <= 3; i++) Child(liveries, "Livery" + i);
        liveries.AddComponent<LoadLivery>();
        GameObject body = new GameObject("Body");
        // Gives LoadCarColor a Standard-shader material whose colour the garage test reads back.
        body.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        body.AddComponent<LoadCarColor>();
        LiverySelectOptions livery = LeaderboardScene.Option<LiverySelectOptions>(new GameObject("LiveryPage"), "Livery", true);
        // Switched on explicitly because the garage test finds the option with FindObjectOfType,
        // which in Unity skips inactive objects.
        livery.gameObject.SetActive(true);
        return livery;
    }
}
