// Builders for the objects the menu scenes hold (splash, loading screen, main menu canvas, event
// selection, garage), with the names and hierarchy the menu code looks up.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MenuScene
{
    public const int SPLASH = 2, LOADING = 3, OVERWORLD = 6, MAIN_MENU = 40, GARAGE = 41;

    public static GameObject Child(GameObject parent, string path)
    {
        return EventScene.Child(parent, path);
    }

    public static SplashScreen_ Splash() => new SplashScreen_();

    public class SplashScreen_
    {
        public AbsoluteDriftGame.SplashScreen screen;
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

    // An option widget: parent with Selected|DeSelected/LArrow|RArrow|Label, the option with Prev and Next.
    public static T Option<T>(GameObject parent, string name, bool meshLabels) where T : Option
    {
        GameObject holder = Child(parent, name);
        foreach (string state in new[] { "Selected", "DeSelected" })
        {
            Child(holder, state + "/LArrow");
            Child(holder, state + "/RArrow");
            GameObject label = Child(holder, state + "/Label");
            if (meshLabels) label.AddComponent<TMPro.TextMeshPro>(); else label.AddComponent<Text>();
        }
        GameObject go = Child(holder, "Option");
        Child(go, "Prev");
        Child(go, "Next");
        go.SetActive(false);
        T option = go.AddComponent<T>();
        option.parentGameobject = holder;
        return option;
    }

    public static string Label(Option option)
    {
        Transform label = option.parentGameobject.transform.Find("Selected/Label");
        Text text = label.GetComponent<Text>();
        return text != null ? text.text : label.GetComponent<TMPro.TextMeshPro>().text;
    }

    public static readonly string[] Pages = { "Settings", "MainMenu", "SelectEvent", "SelectCar", "Challenges", "Leaderboard", "Credits", "Controls", "ResetProgress", "Audio", "Graphics", "ViewControls", "Controls/PC/KeyboardControls", "Controls/PC/XboxControls", "Controls/PC/PS4Controls" };

    // Scene 40: the menu canvas with a camera target per page 100 units apart, the camera, the event system.
    public static CameraMover MainMenu()
    {
        GameObject canvas = new GameObject("Canvas");
        for (int i = 0; i < Pages.Length; i++)
        {
            Child(canvas, Pages[i] + "/CameraTarget").transform.position = new Vector3(100 * i, 0, 0);
        }
        Child(canvas, "Settings/Consoles");
        Child(canvas, "Controls/PS4");
        Child(canvas, "Controls/XBone");
        new GameObject("EventSystem").AddComponent<EventSystem>();

        GameObject camera = new GameObject("Camera");
        camera.SetActive(false);
        camera.AddComponent<Camera>();
        CameraMover mover = camera.AddComponent<CameraMover>();
        mover.MainMenuFirstSelected = new GameObject("PlayButton");
        mover.SettingsFirstSelected = new GameObject("AudioButton");
        mover.SelectEventFirstSelected = new GameObject("ModeOption");
        camera.AddComponent<CheckCameraPosition>().cameraMover = mover;
        camera.SetActive(true);
        new GameObject("MainMenuNavigation").AddComponent<MainMenuNavigation>();
        return mover;
    }

    // The leaderboard panel LeaderboardScreenUpdater fills, and the event's challenge list.
    public static void LeaderboardAndChallenges()
    {
        GameObject entries = new GameObject("Entries");
        entries.AddComponent<WatchReplayFromLeaderboard>();
        for (int i = 1; i <= 8; i++)
        {
            foreach (string state in new[] { "Selected", "DeSelected" })
            {
                foreach (string column in new[] { "Rank", "Name", "Car", "Score" }) Child(entries, "Row" + i + "/" + state + "/" + column).AddComponent<Text>();
                foreach (string image in new[] { "ReplayEnabled", "ReplayDisabled" }) Child(entries, "Row" + i + "/" + state + "/" + image).AddComponent<Image>();
            }
        }
        new GameObject("StatusPanel");
        Child(null, "ErrorLabel/Text").AddComponent<Text>();
        GameObject challenges = new GameObject("Challenges");
        for (int i = 1; i <= 5; i++)
        {
            Child(challenges, "Challenge" + i + "/Label").AddComponent<TMPro.TextMeshPro>();
            Child(challenges, "Challenge" + i + "/Complete");
            Child(challenges, "Challenge" + i + "/InComplete");
        }
    }

    public static LeaderboardSelectOptions EventSelection()
    {
        MainMenu();
        LeaderboardAndChallenges();
        GameObject page = new GameObject("SelectEventPage");
        ModeSelectOptions mode = Option<ModeSelectOptions>(page, "Mode", true);
        LeaderboardSelectOptions events = Option<LeaderboardSelectOptions>(page, "Event", true);
        mode.levelSelectOption = events;
        events.modeSelectOption = mode;
        events.trackImage = new GameObject("TrackImage").AddComponent<Image>();
        LeaderboardMenuNavigation navigation = new GameObject("LeaderboardMenuNavigation").AddComponent<LeaderboardMenuNavigation>();
        navigation.lso = events;
        mode.gameObject.SetActive(true);
        events.gameObject.SetActive(true);
        return events;
    }

    // Scene 41: the garage with the livery option and the displayed car's liveries and body.
    public static LiverySelectOptions Garage()
    {
        new GameObject("GarageMenuNavigation").AddComponent<GarageMenuNavigation>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject liveries = new GameObject("Liveries");
        for (int i = 1; i <= 3; i++) Child(liveries, "Livery" + i);
        liveries.AddComponent<LoadLivery>();
        GameObject body = new GameObject("Body");
        body.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        body.AddComponent<LoadCarColor>();
        LiverySelectOptions livery = Option<LiverySelectOptions>(new GameObject("LiveryPage"), "Livery", true);
        livery.gameObject.SetActive(true);
        return livery;
    }
}
