/*
 * End-to-end tests of the menu flow, driven through EngineLoop. Each test registers the scenes it
 * needs, usually with a MenuScene builder and sometimes with null, then boots and runs simulated
 * time. It then checks the active build index, the camera position, option labels, saved values
 * and logged lines. Input is simulated through Rewired player buttons and Input keys, each held
 * for one step and then released. Open always registers the loading scene next to the target,
 * because the tests expect loads to pass through it. Most tests end by asserting that no logged
 * line starts with "Exception".
 */
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Build index of the active scene, compared with the MenuScene constants.
    /// </summary>
    static int Active => SceneManager.GetActiveScene().buildIndex;

    /// <summary>
    /// Matches only lines that start with "Exception".
    /// </summary>
    static void NoExceptions() => Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));

    /// <summary>
    /// The button is held for exactly one step. The 0.3 s run afterwards lets a camera move or fade
    /// started by the press finish. Tests that call Press back to back rely on this to check the
    /// page after each press.
    /// </summary>
    static void Press(string action)
    {
        ReInput.players.GetPlayer(0).SetButton(action, true);
        EngineLoop.Step();
        ReInput.players.GetPlayer(0).SetButton(action, false);
        EngineLoop.Run(0.3f);
    }

    /// <summary>
    /// One step down and one step up, with no extra time; callers add EngineLoop.Run when they need
    /// a fade or move to finish.
    /// </summary>
    static void PressKey(KeyCode key)
    {
        Input.SetKey(key, true);
        EngineLoop.Step();
        Input.SetKey(key, false);
        EngineLoop.Step();
    }

    /// <summary>
    /// Alpha of AutoFade's white overlay; the tests expect 0 when the screen is clear and values
    /// near 1 while faded out.
    /// </summary>
    static float FadeAlpha => GameObject.Find("AutoFade/White_Background").GetComponent<Image>().color.a;

    /// <summary>
    /// The loading scene is registered with its builder every time, because the tests expect every
    /// load to reach LOADING before the target.
    /// </summary>
    void Open(int scene, string name, System.Action build)
    {
        EngineLoop.RegisterScene(scene, name, build);
        EngineLoop.RegisterScene(MenuScene.LOADING, "Loading", MenuScene.Loading);
    }

    [Fact]
    public void MenuSplashKeyFadesThroughTheLoadingScreenToTheMainMenu()
    {
        EngineLoop.RegisterScene(MenuScene.SPLASH, "Splash", () => MenuScene.Splash());
        Open(MenuScene.MAIN_MENU, "MainMenu", () => MenuScene.MainMenu());
        Boot();
        EngineLoop.Step();
        RectTransform pressAnyKey = GameObject.Find("PressAnyKey").GetComponent<RectTransform>();
        // The prompt starts off screen at x -400. After 4.5 s it must sit at the origin, with the
        // fade-in overlay fully transparent and the splash still active.
        Assert.Equal(-400f, pressAnyKey.anchoredPosition.x);
        EngineLoop.Run(4.5f);
        Assert.True(GameObject.Find("FadeInHack").GetComponent<RawImage>().color.a <= 0f);
        Assert.Equal(Vector2.zero, pressAnyKey.anchoredPosition);
        Assert.Equal(MenuScene.SPLASH, Active);

        // Return starts the fade. 0.7 s later the splash is still active and the overlay alpha is
        // between 0.7 and 1. The main menu must then arrive within a further 0.4 s.
        PressKey(KeyCode.Return);
        EngineLoop.Run(0.7f);
        Assert.Equal(MenuScene.SPLASH, Active);
        Assert.InRange(FadeAlpha, 0.7f, 1f);
        Assert.True(EngineLoop.RunUntil(() => Active == MenuScene.MAIN_MENU, 0.4f));
        NoExceptions();
    }

    [Fact]
    public void MenuOverworldLoadShowsAHintAndHoldsTheLoadingScreen()
    {
        Boot();
        // A single hint with priority 1 leaves the loading screen only "txt_Drift" to show; the
        // expected text is its localized string, not the key.
        HintManager.instance.hintCollection.hints = new[] { new GameplayHint { text = "txt_Drift", priority = 1 } };
        Open(MenuScene.OVERWORLD, "Overworld", null);
        AutoFade.LoadLevel(MenuScene.OVERWORLD, 0.9f, 1f, Color.white);
        // The loading scene must become active within 1.2 s of the LoadLevel call.
        Assert.True(EngineLoop.RunUntil(() => Active == MenuScene.LOADING, 1.2f));
        EngineLoop.Step();
        Text hint = GameObject.Find("Hint").GetComponent<Text>();
        Assert.True(hint.enabled);
        Assert.Equal(Localization.getString("txt_Drift"), hint.text);

        // After 4.3 s the loading screen is still held, and the overworld must arrive within the
        // next 0.5 s.
        EngineLoop.Run(4.3f);
        Assert.Equal(MenuScene.LOADING, Active);
        Assert.True(EngineLoop.RunUntil(() => Active == MenuScene.OVERWORLD, 0.5f));
        NoExceptions();
    }

    [Fact]
    public void MenuHintsPreferFlaggedCircumstancesOnceAndAvoidRepeats()
    {
        Boot();
        HintManager.instance.hintCollection.hints = new[]
        {
            new GameplayHint { text = "A", priority = 1 },
            new GameplayHint { text = "Crash", priority = 2, specialType = HintManager.HintSpecialType.Crashes },
            new GameplayHint { text = "C", priority = 1 },
            new GameplayHint { text = "D", priority = 1 },
            new GameplayHint { text = "E", priority = 1 },
        };
        // Crash never appears in 12 picks because its circumstance is not active. The loop checks
        // each window of four consecutive picks (i-3 to i) for four distinct texts. With the four
        // ordinary hints A, C, D and E, this forces them to cycle with period four.
        string[] picks = Enumerable.Range(0, 12).Select(i => HintManager.instance.GetNextHint()).ToArray();
        Assert.DoesNotContain("Crash", picks);
        for (int i = 3; i < picks.Length; i++) Assert.Equal(4, picks.Skip(i - 3).Take(4).Distinct().Count());

        // After activation the flagged hint comes next, but not on the call after it, so the
        // circumstance is used once.
        HintManager.instance.ActivateSpecialCircumstance(HintManager.HintSpecialType.Crashes);
        Assert.Equal("Crash", HintManager.instance.GetNextHint());
        Assert.NotEqual("Crash", HintManager.instance.GetNextHint());
    }

    [Fact]
    public void MenuSceneLoaderLoadsTheOverworld()
    {
        Open(MenuScene.OVERWORLD, "Overworld", null);
        Boot();
        // Adding a MainMenu component on its own must load the overworld within 0.2 s.
        new GameObject("MainMenu").AddComponent<MainMenu>();
        Assert.True(EngineLoop.RunUntil(() => Active == MenuScene.OVERWORLD, 0.2f));
        NoExceptions();
    }

    [Fact]
    public void MenuFadeBackTakesTheFadeInTime()
    {
        Boot();
        AutoFade.FadeForFun(999, 0f, 1f, Color.white);
        // The overlay alpha is expected near 0.5 halfway through the 1 s value, with the fade
        // still running.
        EngineLoop.Run(0.5f);
        Assert.InRange(FadeAlpha, 0.35f, 0.65f);
        Assert.True(AutoFade.Fading);
        // The fade must end within 0.6 s more and leave the screen clear. The active scene stays
        // the startup one, so no scene was loaded.
        Assert.True(EngineLoop.RunUntil(() => !AutoFade.Fading, 0.6f));
        Assert.Equal(0f, FadeAlpha);
        Assert.Equal((int)Platform.SceneIndex.FLAGS_INITIAL_STARTUP, Active);
    }

    [Fact]
    public void MenuLoadByNameFadesOutInTheFadeOutTime()
    {
        Open(MenuScene.MAIN_MENU, "MainMenu", null);
        Boot();
        AutoFade.LoadLevel("MainMenu", 0.2f, 2f, Color.white);
        // The loading scene must come within 0.4 s and the menu within 0.2 s after that, both well
        // under the 2 s value passed.
        Assert.True(EngineLoop.RunUntil(() => Active == MenuScene.LOADING, 0.4f));
        Assert.True(EngineLoop.RunUntil(() => Active == MenuScene.MAIN_MENU, 0.2f));
        NoExceptions();
    }

    [Fact]
    public void MenuNavigatesBetweenPagesAndBackAndQuitsFromTheTop()
    {
        Open(MenuScene.MAIN_MENU, "MainMenu", () => MenuScene.MainMenu());
        Boot();
        SceneManager.LoadScene(MenuScene.MAIN_MENU);
        // Two steps after the load let the scene's objects start and the camera settle on the
        // MainMenu target.
        EngineLoop.Step();
        EngineLoop.Step();
        Transform camera = GameObject.Find("Camera").transform;
        // The camera is expected 20 units left of and 30 behind the page's target. MainMenu is
        // index 1, giving (80, 0, -30); Settings is index 0, giving (-20, 0, -30).
        System.Action<string> at = page =>
            Assert.Equal(new Vector3(100 * System.Array.IndexOf(MenuScene.Pages, page) - 20, 0, -30), camera.position);
        at("MainMenu");

        MainMenuNavigation menu = Object.FindObjectOfType<MainMenuNavigation>();
        menu.GoToSettings();
        EngineLoop.Run(0.3f);
        at("Settings");
        Assert.Equal("AudioButton", EventSystem.current.currentSelectedGameObject.name);
        Assert.False(MainMenuNavigation.IsInTopMainMenu);
        ControlsMenuNavigation controls = new GameObject("ControlsMenuNavigation").AddComponent<ControlsMenuNavigation>();
        controls.GoToControls();
        EngineLoop.Run(0.3f);
        controls.GoToViewControls();
        EngineLoop.Run(0.3f);
        // Two calls in one step; the camera is expected at the keyboard page after both.
        controls.GoToKeyboardControls();
        controls.GoToPS4Controller();
        EngineLoop.Run(0.3f);
        at("Controls/PC/KeyboardControls");

        // Each UICancel goes back one page: keyboard to ViewControls, then to Controls. Two
        // further presses reach the top menu, where PlayButton is selected again.
        Press("UICancel");
        at("ViewControls");
        Press("UICancel");
        at("Controls");
        Press("UICancel");
        Press("UICancel");
        at("MainMenu");
        Assert.True(MainMenuNavigation.IsInTopMainMenu);
        Assert.Equal("PlayButton", EventSystem.current.currentSelectedGameObject.name);

        menu.GoToCredits();
        EngineLoop.Run(0.3f);
        at("Credits");
        // A CancelButton wired to CameraMover.back is selected and sent OnCancel through
        // ICancelHandler, as the event system would do. The test expects a return to MainMenu and
        // a "CANCEL PRESSED" log line.
        CancelButton creditsBack = new GameObject("CreditsBack").AddComponent<CancelButton>();
        creditsBack.onCancel.AddListener(Object.FindObjectOfType<CameraMover>().back);
        EventSystem.current.SetSelectedGameObject(creditsBack.gameObject);
        EventSystem.current.currentSelectedGameObject.GetComponent<ICancelHandler>().OnCancel(new BaseEventData(EventSystem.current));
        EngineLoop.Run(0.3f);
        at("MainMenu");
        Assert.Contains("CANCEL PRESSED", Debug.Lines);
        menu.GoToCredits();
        EngineLoop.Run(0.3f);
        // The credits navigation is created after the camera reaches Credits and gets one step
        // before GoToMainMenu is called.
        new GameObject("Credits").AddComponent<CreditsMenuNavigation>();
        EngineLoop.Step();
        Object.FindObjectOfType<CreditsMenuNavigation>().GoToMainMenu();
        EngineLoop.Run(0.3f);
        at("MainMenu");
        // No quit has been requested yet; Escape on the top page must request one.
        Assert.False(Application.QuitRequested);
        PressKey(KeyCode.Escape);
        Assert.True(Application.QuitRequested);
        NoExceptions();
    }

    [Fact]
    public void MenuEventSelectionOffersUnlockedEventsAndPlaysTheChosenOne()
    {
        Open(MenuScene.MAIN_MENU, "MainMenu", () => MenuScene.EventSelection());
        // The event's scene is registered so that Play has a build index to load.
        EngineLoop.RegisterScene((int)KMScene.W1DT05_Boardwalk_TheGauntlet, "W1DT05", null);
        Boot();
        // World 2 is unlocked before the menu scene loads, so the option lists are built with it.
        SaveGame.SetInt(PlayerPrefsConstants.WORLD_2_IS_UNLOCKED, 1);
        SceneManager.LoadScene(MenuScene.MAIN_MENU);
        EngineLoop.Run(0.1f);
        LeaderboardSelectOptions events = Object.FindObjectOfType<LeaderboardSelectOptions>();
        ModeSelectOptions mode = events.modeSelectOption;
        string Name(Leaderboard board) => Localization.getString(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)board]);
        Assert.Equal(Localization.getString("txt_Tutorial"), MenuScene.Label(mode));
        Assert.Equal(Name(Leaderboard.BowListTutorial), MenuScene.Label(events));
        // The Tutorial mode comes first and lists four events.
        Assert.Equal(4, events.optionListLength);

        // Three Next calls reach Driftkhana and one Previous returns to Drift_Track, whose first
        // event is Hubcap Hill.
        mode.Next();
        mode.Next();
        mode.Next();
        Assert.Equal(Localization.getString("txt_Driftkhana"), MenuScene.Label(mode));
        mode.Previous();
        Assert.Equal(ModeSelectOptions.Drift_Track, mode.selectedMode);
        Assert.Equal(Name(Leaderboard.HubcapHillDriftTrack), MenuScene.Label(events));
        events.Next();
        Assert.Equal(Name(Leaderboard.PacificDrifterDriftTrack), MenuScene.Label(events));
        // The selected event drives the current leaderboard, the track image and the challenge
        // list. With no saved progress, Challenge1 shows only its InComplete marker.
        Assert.Equal(Leaderboard.PacificDrifterDriftTrack, LeaderboardScreenUpdater.GetCurrentLeaderboard());
        Assert.Equal(EventChallengeManager.Instance().GetChallengeDescriptions(Leaderboard.PacificDrifterDriftTrack)[0],
            GameObject.Find("Challenges/Challenge1/Label").GetComponent<TMPro.TextMeshPro>().text);
        Assert.NotNull(events.trackImage.sprite);
        Assert.Null(GameObject.Find("Challenges/Challenge1/Complete"));
        Assert.NotNull(GameObject.Find("Challenges/Challenge1/InComplete"));
        LeaderboardMenuNavigation navigation = Object.FindObjectOfType<LeaderboardMenuNavigation>();
        navigation.GoToLeaderboards();
        // The platform call is logged with the leaderboard's internal name, not its display name.
        Assert.Contains("Noodle social: ShowLeaderboards " + LeaderboardTypes.k_LeaderboardNames[(int)Leaderboard.PacificDrifterDriftTrack], Debug.Lines);
        navigation.GoToChallenges();
        EngineLoop.Run(0.3f);
        // UICancel from the challenges panel returns the camera to the SelectEvent page.
        Press("UICancel");
        Assert.Equal(new Vector3(100 * System.Array.IndexOf(MenuScene.Pages, "SelectEvent") - 20, 0, -30), GameObject.Find("Camera").transform.position);

        events.Play();
        Assert.True(EngineLoop.RunUntil(() => Active == (int)KMScene.W1DT05_Boardwalk_TheGauntlet, 2f));

        // After returning from the event, the same event is preselected, the camera opens on
        // SelectEvent, and SpawnInMainMenuEventList is expected to be false by then.
        SceneManager.LoadScene(MenuScene.MAIN_MENU);
        EngineLoop.Run(0.1f);
        events = Object.FindObjectOfType<LeaderboardSelectOptions>();
        Assert.Equal(Name(Leaderboard.PacificDrifterDriftTrack), MenuScene.Label(events));
        Assert.Equal(new Vector3(100 * System.Array.IndexOf(MenuScene.Pages, "SelectEvent") - 20, 0, -30), GameObject.Find("Camera").transform.position);
        Assert.False(UIStateCache.SpawnInMainMenuEventList);
        NoExceptions();
    }

    [Fact]
    public void MenuLeftForFreeRoamAfterItsLeaderboardsReopensOnTheTopMenu()
    {
        Open(MenuScene.MAIN_MENU, "MainMenu", () => MenuScene.EventSelection());
        EngineLoop.RegisterScene(MenuScene.OVERWORLD, "Overworld", null);
        Boot();
        SceneManager.LoadScene(MenuScene.MAIN_MENU);
        EngineLoop.Run(0.1f);
        MainMenuNavigation menu = Object.FindObjectOfType<MainMenuNavigation>();
        // Visits the leaderboards and comes back before leaving for the overworld. The next menu
        // load must open on the top page, at (80, 0, -30), with
        // ReturnToMainMenuLeaderboardsAfterReplay false.
        menu.GoToLeaderboards();
        EngineLoop.Run(0.3f);
        Object.FindObjectOfType<LeaderboardMenuNavigation>().GoToMainMenu();
        EngineLoop.Run(0.3f);
        menu.GoToOverworld();
        // 7 s covers the fade and the loading screen hold.
        Assert.True(EngineLoop.RunUntil(() => Active == MenuScene.OVERWORLD, 7f));

        SceneManager.LoadScene(MenuScene.MAIN_MENU);
        EngineLoop.Run(0.3f);
        Assert.Equal(new Vector3(100 * System.Array.IndexOf(MenuScene.Pages, "MainMenu") - 20, 0, -30), GameObject.Find("Camera").transform.position);
        Assert.False(UIStateCache.ReturnToMainMenuLeaderboardsAfterReplay);
        NoExceptions();
    }

    [Fact]
    public void MenuEventSelectionListsNightEventsOnlyOnceUnlocked()
    {
        Open(MenuScene.MAIN_MENU, "MainMenu", () => MenuScene.EventSelection());
        Boot();
        SaveGame.SetInt(PlayerPrefsConstants.WORLD_1_NIGHT_EVENT_UNLOCKED, 1);
        SceneManager.LoadScene(MenuScene.MAIN_MENU);
        EngineLoop.Run(0.1f);
        LeaderboardSelectOptions events = Object.FindObjectOfType<LeaderboardSelectOptions>();
        // With the World 1 night event unlocked, two Next calls reach Night_Drift. The test
        // expects an empty list length, with NightDrift_HubcapHill still the current leaderboard.
        events.modeSelectOption.Next();
        events.modeSelectOption.Next();
        Assert.Equal(ModeSelectOptions.Night_Drift, events.modeSelectOption.selectedMode);
        Assert.Equal(0, events.optionListLength);
        Assert.Equal(Leaderboard.NightDrift_HubcapHill, LeaderboardScreenUpdater.GetCurrentLeaderboard());
        NoExceptions();
    }

    [Fact]
    public void MenuGarageSavesAndShowsLiveryAndColourAndRandomPaintCounts()
    {
        // The test expects saved colour 3 to load the material registered under
        // "Materials/NoirLegacy", so the body must show its colour.
        Material noir = new Material(Shader.Find("Standard")) { color = new Color(0.1f, 0.1f, 0.1f) };
        Open(MenuScene.GARAGE, "Garage", () => MenuScene.Garage());
        EngineLoop.RegisterScene(MenuScene.OVERWORLD, "Overworld", null);
        Boot();
        Resources.Register("Materials/NoirLegacy", noir);
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_COLOR, 3);
        SceneManager.LoadScene(MenuScene.GARAGE);
        EngineLoop.Run(0.1f);
        LiverySelectOptions livery = Object.FindObjectOfType<LiverySelectOptions>();
        Assert.Equal(Localization.getString("txt_blank"), MenuScene.Label(livery));
        Assert.Equal(noir.color, GameObject.Find("Body").GetComponent<MeshRenderer>().material.color);

        // Next saves livery 1 at once and shows the camo label. Only Livery1 remains findable,
        // because GameObject.Find skips inactive objects.
        livery.Next();
        Assert.Equal(1, SaveGame.GetInt(PlayerPrefsConstants.SELECTED_LIVERY, 0));
        Assert.Equal(Localization.getString("txt_camo"), MenuScene.Label(livery));
        Assert.NotNull(GameObject.Find("Liveries/Livery1"));
        Assert.Null(GameObject.Find("Liveries/Livery2"));

        // Each random pick must differ from the current saved value. After both calls the paint
        // job stat is expected to be 1.
        GameObject.Find("Body").GetComponent<LoadCarColor>().LoadAndSaveRandomColor();
        GameObject.Find("Liveries").GetComponent<LoadLivery>().LoadAndSaveRandomLivery();
        EngineLoop.Run(0.1f);
        Assert.NotEqual(3, SaveGame.GetInt(PlayerPrefsConstants.SELECTED_COLOR, 3));
        Assert.NotEqual(1, SaveGame.GetInt(PlayerPrefsConstants.SELECTED_LIVERY, 1));
        Assert.Equal(1, Steamworks.SteamStandIn.GetStatInt(GameStatNames.PaintJobCount));

        // UICancel leaves the garage for the overworld.
        Press("UICancel");
        Assert.True(EngineLoop.RunUntil(() => Active == MenuScene.OVERWORLD, 7f));
        NoExceptions();
    }

    [Fact]
    public void MenuMessagesShowOneAfterAnother()
    {
        Boot();
        // Two game messages are queued; the notification has its own display.
        GameMessageDisplay.AddMessage("Saving");
        GameMessageDisplay.AddMessage("Saved");
        EventNotification.AddMessage("World 2 unlocked");
        EngineLoop.Step();
        Text message = Object.FindObjectOfType<GameMessageDisplay>().transform.Find("Text").GetComponent<Text>();
        Text notice = Object.FindObjectOfType<EventNotification>().transform.Find("Text").GetComponent<Text>();
        Assert.Equal("Saving", message.text);
        Assert.Equal("World 2 unlocked", notice.text);

        // The same Text objects are checked after the scene load, so the displays outlive the
        // scene change.
        SceneManager.LoadScene(MenuScene.LOADING);
        // After 3.1 s the second message shows and the notice is hidden. After another 3.1 s the
        // message display is off too.
        EngineLoop.Run(3.1f);
        Assert.Equal("Saved", message.text);
        Assert.False(notice.gameObject.activeSelf);
        EngineLoop.Run(3.1f);
        Assert.False(message.gameObject.activeSelf);
        Assert.Contains("GameMessageDisplay: Saved", Debug.Lines);
        Assert.Contains("EventNotification: World 2 unlocked", Debug.Lines);
    }

    [Fact]
    public void MenuDeveloperToolsAnswerTheirKeys()
    {
        Boot();
        GameObject tools = new GameObject("Tools");
        tools.AddComponent<HighResScreenShotTaker>();
        tools.AddComponent<LogSomething>();
        tools.AddComponent<FPSDisplay>();
        tools.AddComponent<EventTester>();
        GameObject headlight = new GameObject("Headlight");
        tools.AddComponent<TurnHeadlightsOn>().HeadlightGameobject = headlight;
        GameObject hidden = new GameObject("Hidden");
        hidden.AddComponent<StartInActive>();
        new GameObject("Loader").AddComponent<TestSceneLoader>();
        new GameObject("Loader2").AddComponent<TestSceneLoader>();
        GameObject gameOverText = new GameObject("GameOverText");
        Text text = gameOverText.AddComponent<Text>();
        text.text = "GAME OVER";
        gameOverText.AddComponent<TextAtlasHack>();
        TextProbe probe = gameOverText.AddComponent<TextProbe>();
        // GAME_OVER is set before the first step. TextProbe then sees "GAME OVER " with a trailing
        // space during a frame, while the text is back to "GAME OVER" when read afterwards.
        GameStates.currentState = GameStates.CURRENT_STATE.GAME_OVER;
        EngineLoop.Step();
        Assert.False(hidden.activeSelf);

        // Each Z press toggles the headlight object.
        PressKey(KeyCode.Z);
        Assert.False(headlight.activeSelf);
        PressKey(KeyCode.Z);
        Assert.True(headlight.activeSelf);
        // Middle mouse (button 2) is expected to log a screenshot.
        Input.SetMouseButton(2, true);
        EngineLoop.Step();
        Input.SetMouseButton(2, false);
        Assert.Contains("screenshot taken", Debug.Lines);
        ReInput.players.GetPlayer(0).SetButton("PlayPause", true);
        EngineLoop.Step();
        Assert.Contains("Press PlayPause", Debug.Lines);
        tools.GetComponent<EventTester>().myEvent.Invoke();
        tools.AddComponent<TestStats>();
        Platform.Get().UnlockAchievement(GameAchievementNames.GoodSkills);
        EngineLoop.Run(2f);
        // The FPS label expects 60 fps. TestStats lists each achievement with its unlocked state:
        // GoodSkills true after the unlock, MadSkills false.
        Assert.Contains("16.7 ms (60 fps)", GUI.Labels);
        Assert.Contains(GUI.Labels, l => l.StartsWith(GameAchievementNames.GoodSkills + " - ") && l.EndsWith(" - True"));
        Assert.Contains(GUI.Labels, l => l.StartsWith(GameAchievementNames.MadSkills + " - ") && l.EndsWith(" - False"));
        Assert.Contains("GAME OVER ", probe.Seen);
        Assert.Equal("GAME OVER", text.text);

        // Alpha2 is expected to leave the startup scene active.
        PressKey(KeyCode.Alpha2);
        Assert.Equal((int)Platform.SceneIndex.FLAGS_INITIAL_STARTUP, Active);
        SceneManager.LoadScene(MenuScene.LOADING);
        EngineLoop.Step();
        Assert.Equal(MenuScene.LOADING, Active);
        // Of the two loaders created before the load, exactly one is expected to remain.
        Assert.Single(Object.FindObjectsOfType<TestSceneLoader>());

        tools = new GameObject("Exit");
        tools.AddComponent<Exit>();
        EngineLoop.Step();
        // A fresh Exit component, given one step, must request a quit on Escape.
        PressKey(KeyCode.Escape);
        Assert.True(Application.QuitRequested);
        NoExceptions();
    }
}

/// <summary>
/// Records the Text's string in every LateUpdate, which in Unity runs after all Update calls of the
/// frame. This lets a test see a value that is changed and put back within one frame.
/// </summary>
class TextProbe : MonoBehaviour
{
    public readonly System.Collections.Generic.List<string> Seen = new System.Collections.Generic.List<string>();

    void LateUpdate() => Seen.Add(GetComponent<Text>().text);
}
