/*
 * Drives the settings menu through its option rows and checks that each choice is stored in
 * SaveGame and reaches the code that reads it: screen, quality, audio, input, camera, car and
 * localization. Most tests boot a scene and step frames through EngineLoop. They change options
 * with Next and Previous, then assert on row labels, saved keys and global engine state. Restart
 * checks what survives a relaunch. Dispose puts screen, quality, frame cap and acceleration back
 * to fixed values, because engine globals outlive a single test. The CSV test calls the parser
 * directly without booting.
 */
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SettingsScene;

public class SettingsTests : GameTest
{
    /// <summary>
    /// Runs the base teardown first, then resets the engine globals these tests change, so a
    /// resolution, quality level, frame cap or tilt set by one test cannot leak into the next; -1
    /// is Unity's value for no explicit frame cap.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        Screen.SetResolution(1920, 1080, true);
        QualitySettings.vSyncCount = 1;
        QualitySettings.SetQualityLevel(2, true);
        Application.targetFrameRate = -1;
        Input.SetAcceleration(Vector3.zero);
    }

    // Boots to the first scene and gives it the menu's event system.
    void Menu()
    {
        Boot();
        // Tests call this before creating any option row, so the EventSystem already exists when
        // the rows get their first frame.
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
    }

    /// <summary>
    /// One engine step of 0.02 seconds; tests call it after adding components so they get a frame
    /// before the asserts run.
    /// </summary>
    void Frame() { EngineLoop.Step(0.02f); }

    /// <summary>
    /// Fails if any logged line starts with "Exception", which catches errors the engine logs
    /// instead of throwing.
    /// </summary>
    void NoExceptions() { Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception")); }

    /// <summary>
    /// Reads an int setting straight from SaveGame; the default -1 lets an assert tell a missing
    /// key from a stored 0, and callers pass their own default when a key may be absent, as the
    /// save and reset tests do.
    /// </summary>
    static int Saved(string key, int def = -1) { return SaveGame.GetInt(key, def); }

    [Fact]
    public void ResolutionAndFullscreenAreSavedAndAppliedToTheScreen()
    {
        Menu();
        ResolutionOption res = Row<ResolutionOption>();
        FullscreenOption full = Row<FullscreenOption>();
        Frame();
        // Auto is the default, and the right arrow is expected hidden while it is selected, while
        // Previous still steps back into the list.
        Assert.Equal("resolution - auto", Label(res));
        Assert.False(Shown(res, "RArrow"));

        // One step back from auto lands on 2560 x 1440, and one step on the fullscreen row turns
        // it off; both are expected saved and applied at once, before any frame.
        res.Previous();
        full.Previous();

        Assert.Equal("resolution - 2560 x 1440", Label(res));
        Assert.Equal("Fullscreen Off", Label(full));
        Assert.Equal(2560, Saved(PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_WIDTH));
        Assert.Equal(new[] { 2560, 1440 }, new[] { Screen.width, Screen.height });
        Assert.False(Screen.fullScreen);

        // The screen is pushed to another size and fullscreen, then adding CheckIfFullScreen must
        // restore the saved 2560 width and windowed mode while it is created, since these asserts
        // come before a frame.
        Screen.SetResolution(1280, 720, true);
        new GameObject("CheckIfFullScreen").AddComponent<CheckIfFullScreen>();
        Assert.Equal(2560, Screen.width);
        Assert.False(Screen.fullScreen);
        Frame();
        NoExceptions();
    }

    [Fact]
    public void ResolutionAutoKeepsTheDesktopSize()
    {
        Menu();
        ResolutionOption res = Row<ResolutionOption>();
        Frame();
        // Two steps back pass through a 1920 wide entry, then two steps forward return to auto;
        // auto is stored as width 0 and the screen goes back to 2560 fullscreen instead of keeping
        // the last listed size.
        res.Previous();
        res.Previous();
        Assert.Equal(1920, Screen.width);
        res.Next();
        res.Next();

        Assert.Equal(0, Saved(PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_WIDTH));
        Assert.Equal(2560, Screen.width);
        Assert.True(Screen.fullScreen);
    }

    [Fact]
    public void VsyncIsAppliedAtStartAndWhenChanged()
    {
        // Set to 1 before booting, so the next assert shows startup overwrote it with the stored
        // vsync setting, which is off by default.
        QualitySettings.vSyncCount = 1;
        Menu();
        Assert.Equal(0, QualitySettings.vSyncCount);
        VsyncOption vsync = Row<VsyncOption>();
        Frame();

        vsync.Next();

        Assert.Equal("vsync On", Label(vsync));
        Assert.Equal(1, QualitySettings.vSyncCount);
        // Save is needed for the value to survive Restart, and vSyncCount is forced to 0 so the 1
        // seen afterwards can only come from startup reading the saved setting.
        SaveGame.Save();
        QualitySettings.vSyncCount = 0;
        Restart();
        Assert.Equal(1, QualitySettings.vSyncCount);
    }

    [Fact]
    public void GraphicsQualityDefaultsLowOffAndroidAndDrivesTheCameraEffects()
    {
        Menu();
        // Outside Android the version reads as 0 and low settings are chosen, so quality level 0
        // is the default and the row shows Low.
        Assert.Contains("Android Version: 0 , Low settings: True", Debug.Lines);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        GraphicsOption graphics = Row<GraphicsOption>();
        Frame();
        Assert.Equal("Low", Label(graphics));

        graphics.Next();

        Assert.Equal("Medium", Label(graphics));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        // The camera's SSAO starts disabled; after one frame at Medium it is expected enabled with
        // VeryLow samples and downsampling 2.
        GameObject camera = new GameObject("Camera");
        SplashSettingsCameraQualitySettings splash = camera.AddComponent<SplashSettingsCameraQualitySettings>();
        splash.ssao = camera.AddComponent<SSAOPro>();
        splash.ssao.enabled = false;
        camera.AddComponent<MenuCameraQualitySettings>();
        Frame();
        Assert.True(splash.ssao.enabled);
        Assert.Equal(SSAOPro.SampleCount.VeryLow, splash.ssao.Samples);
        Assert.Equal(2, splash.ssao.Downsampling);
        Assert.Equal(2, Debug.Lines.Count(l => l == "low settings"));
        NoExceptions();
    }

    [Fact]
    public void TyreSmokeFollowsTheGraphicsQuality()
    {
        Menu();
        // The smoke and tyre-chunk prefabs are registered before Smoke exists, and two Next steps
        // from Low raise the quality, so Smoke sees the higher level on its first frame.
        ParticleSystem smoke = RegisterParticles("Prefabs/CarEffects/WhiteSmoke");
        RegisterParticles("Prefabs/CarEffects/TireChunks");
        GraphicsOption graphics = Row<GraphicsOption>();
        Frame();
        graphics.Next();
        graphics.Next();

        new GameObject("Effects").AddComponent<Smoke>();
        Frame();

        // Unity names instantiated copies after their prefab plus a suffix, so the smoke system is
        // found by name prefix among the children of Effects.
        ParticleSystem made = GameObject.Find("Effects").GetComponentsInChildren<ParticleSystem>().First(p => p.name.StartsWith("WhiteSmoke"));
        Assert.Equal(800, made.maxParticles);
        Assert.Equal(20f, made.emission.rate.constant);
        NoExceptions();
    }

    [Fact]
    public void FrameRateOptionSetsTheGameCameraTarget()
    {
        Menu();
        FPSOption fps = Row<FPSOption>();
        Frame();
        // The default is 60, and one step back gives 30, which is checked on
        // Application.targetFrameRate after the game camera below has run a frame.
        Assert.Equal("60 FPS", Label(fps));
        fps.Previous();
        Assert.Equal("30 FPS", Label(fps));

        // Wheels, the MainCamera tag and the Chromatica, SSAO and bloom components make up the
        // game camera that CameraQualitySettings sits on; no exception may be logged while it
        // starts.
        new GameObject("Wheels");
        GameObject camera = new GameObject("Camera Main");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<ChromaticaBase>();
        CameraQualitySettings quality = camera.AddComponent<CameraQualitySettings>();
        quality.ssao = camera.AddComponent<SSAOPro>();
        quality.bloom = camera.AddComponent<UnityStandardAssets.ImageEffects.Bloom>();
        Frame();

        Assert.Equal(30, Application.targetFrameRate);
        NoExceptions();
    }

    [Fact]
    public void MusicVolumeSetsTheMusicAndZeroStopsIt()
    {
        Menu();
        // The first AudioSource under the audio singleton is the music source; the effects test
        // reaches its sources from index 1 onward.
        AudioSource music = AudioSingleton.instance.GetComponentsInChildren<AudioSource>()[0];
        music.clip = Resources.Load<AudioClip>("Music/Song");
        MusicAudioManager player = AudioSingleton.instance.GetComponent<MusicAudioManager>();
        MusicVolumeOption option = Row<MusicVolumeOption>();
        Frame();
        Assert.True(music.isPlaying);
        Assert.Equal("Music - 100%", Label(option));

        option.Previous();
        // At 90% the source volume is 0.9 × 0.7 = 0.63, so the music level is scaled by 0.7 rather
        // than set to the percentage directly.
        Assert.Equal(0.9f * 0.7f, music.volume, 4);

        // Nine more 10% steps from 90% reach 0%. At zero the music manager is disabled, the source
        // stops and SongDisplayer is hidden; one step back up re-enables the manager and restarts
        // playback.
        for (int i = 0; i < 9; i++) option.Previous();
        Frame();

        Assert.Equal("Music - 0%", Label(option));
        Assert.False(player.enabled);
        Assert.False(music.isPlaying);
        Assert.False(AudioSingleton.instance.transform.Find("SongDisplayer").gameObject.activeSelf);
        option.Next();
        Frame();
        Assert.True(player.enabled);
        Assert.True(music.isPlaying);
        NoExceptions();
    }

    [Fact]
    public void EffectsVolumeSetsGameAndMenuSoundsWhichPlayByIndex()
    {
        Menu();
        GameObject ui = new GameObject("AudioForUI");
        // Click starts at 0.5 and SetVolumeOnAwake scales it by the effects level: two steps from
        // 100% give 80%, and 0.5 × 0.8 = 0.4.
        AudioSource click = Child(ui, "Click").AddComponent<AudioSource>();
        click.volume = 0.5f;
        ui.AddComponent<SetVolumeOnAwake>();
        EffectsVolumeOption option = Row<EffectsVolumeOption>();
        Frame();

        option.Previous();
        option.Previous();

        Assert.Equal("Effects - 80%", Label(option));
        Assert.Equal(0.4f, click.volume, 4);
        AudioSource[] sources = AudioSingleton.instance.GetComponentsInChildren<AudioSource>();
        // Effect sources sit one past the music source, so this index is the car-selection sound;
        // it takes the 0.8 level directly, and PlaySoundEffect plays it with the pitch given.
        Assert.Equal(0.8f, sources[1 + AudioManagerIndices.AUDIO_SOURCE_CAR_SELECTION_1].volume, 4);
        AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_CAR_SELECTION_1, 1.5f);
        Assert.True(sources[1 + AudioManagerIndices.AUDIO_SOURCE_CAR_SELECTION_1].isPlaying);
        Assert.Equal(1.5f, sources[1 + AudioManagerIndices.AUDIO_SOURCE_CAR_SELECTION_1].pitch);

        // After Restart the stored 80% is applied again to the first effect source.
        Restart();
        Assert.Equal(0.8f, AudioSingleton.instance.GetComponentsInChildren<AudioSource>()[1].volume, 4);
        NoExceptions();
    }

    [Fact]
    public void ControllerLayoutLoadsTheJoystickMaps()
    {
        Menu();
        Joystick pad = ReInput.AddJoystick("Pad", true);
        GameObject screen = new GameObject("Controls");
        GameObject layouts = Child(screen, "Layouts");
        // Four children named Layout1 to Layout4. Two Next steps from the first store 2, which
        // shows Layout3 and hides Layout1, so the stored index is zero-based against one-based
        // names.
        for (int i = 1; i <= 4; i++) Child(layouts, "Layout" + i);
        ControllerLayoutOption option = Row<ControllerLayoutOption>(screen);
        Frame();

        option.Next();
        option.Next();

        Player.ControllerHelper.MapHelper maps = ReInput.players.GetPlayer(0).controllers.maps;
        Assert.Equal(2, Saved(PlayerPrefsConstants.GAME_SETTINGS_CONTROLLER_LAYOUT));
        Assert.True(layouts.transform.Find("Layout3").gameObject.activeSelf);
        Assert.False(layouts.transform.Find("Layout1").gameObject.activeSelf);
        // Only the joystick map of the chosen layout is enabled; LAYOUT_2 stays off.
        Assert.True(maps.GetMap(ControllerType.Joystick, pad.id, RewiredCategoryName.DefaultName, ControlSchemeManager.LAYOUT_3_ID).enabled);
        Assert.False(maps.GetMap(ControllerType.Joystick, pad.id, RewiredCategoryName.DefaultName, ControlSchemeManager.LAYOUT_2_ID).enabled);

        // Enabling UI maps turns on the joystick UI map of the current layout and the keyboard UI
        // map of layout 1.
        ControlSchemeManager.EnableUIMap(true);
        Assert.True(maps.GetMap(ControllerType.Joystick, pad.id, RewiredCategoryName.UIName, ControlSchemeManager.LAYOUT_3_ID).enabled);
        Assert.True(maps.GetMap(ControllerType.Keyboard, 0, RewiredCategoryName.UIName, ControlSchemeManager.LAYOUT_1_ID).enabled);
        NoExceptions();
    }

    [Fact]
    public void MobileControlSchemeShowsItsControlsAndFeedsTheCustomController()
    {
        Menu();
        ControlSchemeOption option = Row<ControlSchemeOption>();
        Frame();
        option.Next();
        Assert.Equal("Touch", Label(option));

        GameObject hud = new GameObject("TouchControls");
        // The HUD is built inactive so its components only wake after their object lists are set;
        // in Unity, components added to an inactive object delay Awake until it is activated.
        hud.SetActive(false);
        ControlSchemeSelector selector = hud.AddComponent<ControlSchemeSelector>();
        selector.joystick = Objects("Stick");
        selector.buttons = Objects("Left", "Right");
        selector.accelerometer = Objects();
        selector.accelerometer2 = Objects("Tilt");
        selector.controlButtons = Objects("Brake");
        selector.startButtons = Objects();
        hud.AddComponent<TouchControlToggler>();
        // With dpi reported as 0, the control buttons are expected to stay at unit scale.
        Screen.dpi = 0f;
        hud.SetActive(true);
        Frame();
        Assert.Equal(Vector3.one, selector.controlButtons[0].transform.localScale);
        // In the touch scheme the stick is shown and the left and right buttons are hidden.
        Assert.True(selector.joystick[0].activeSelf);
        Assert.False(selector.buttons[0].activeSelf);

        // Touch components write into custom controller 0: the steering stick sets its X axis, and
        // the Gas button follows onDown and onUp.
        CustomController custom = ReInput.controllers.GetCustomController(0);
        GameObject stick = selector.joystick[0];
        stick.AddComponent<SteeringInput>().onChanged(new Vector2(-0.5f, 0.25f));
        Assert.Equal(-0.5f, custom.GetAxisValue("Stick X"));
        ButtonInput gas = stick.AddComponent<ButtonInput>();
        gas.elementName = "Gas";
        gas.onDown();
        Assert.True(custom.GetButtonValue("Gas"));
        gas.onUp();
        Assert.False(custom.GetButtonValue("Gas"));

        // A further step stores scheme 2 and tilt drives Stick X from the device acceleration. The
        // curve is flat at 1 over the whole range, so its shape cannot change the 1.2 expected
        // from acceleration (0.6, 0, -0.8).
        option.Next();
        Assert.Equal(2, Saved(PlayerPrefsConstants.GAME_SETTINGS_CONTROL_SCHEME));
        AnimationCurve feel = new AnimationCurve(new Keyframe(-1f, 1f), new Keyframe(1f, 1f));
        stick.AddComponent<AccelerometerInput>().accelerometerFeel = feel;
        Input.SetAcceleration(new Vector3(0.6f, 0f, -0.8f));
        Frame();
        Assert.Equal(1.2f, custom.GetAxisValue("Stick X"), 3);

        // Connecting a pad and pressing Start switches the toggler to the controller scheme, which
        // hides the touch stick.
        ReInput.AddJoystick("Pad", false);
        ReInput.players.GetPlayer(0).SetButton("Start", true);
        Frame();
        Assert.Equal(TouchControlToggler.ControlScheme.Controller, TouchControlToggler.scheme);
        Assert.False(selector.joystick[0].activeSelf);
        NoExceptions();
    }

    [Fact]
    public void VibrationOptionPreviewsItsStrengthOnThePad()
    {
        Menu();
        // Two pads are connected to show that the preview reaches both, not only the first.
        Joystick pad = ReInput.AddJoystick("Pad", true), secondPad = ReInput.AddJoystick("Pad 2", true);
        VibrationOption option = Row<VibrationOption>();
        Frame();
        option.Previous();
        Frame();

        Assert.Equal("Vibration - 90%", Label(option));
        Assert.Equal(0.9f, VibrationSingleton.instance.VibrationStrength);
        // At 90% both left motors read 0.81, which is 0.9 × 0.9; after one second of frames the
        // preview has ended and the motor is back at 0.
        Assert.Equal(0.81f, pad.vibrationLeftMotor, 4);
        Assert.Equal(0.81f, secondPad.vibrationLeftMotor, 4);
        EngineLoop.Run(1f);
        Assert.Equal(0f, pad.vibrationLeftMotor);
        NoExceptions();
    }

    [Fact]
    public void DrivingSettingsReachTheCarAndTheTutorialDifficultyGates()
    {
        Menu();
        RegisterCar();
        Text gearLabel = GearDisplay();
        DifficultyOption difficulty = Row<DifficultyOption>();
        // The stability row is linked to the difficulty row, so choosing Hard also drops stability
        // from 50% to 0%.
        StabilityAssistOption stability = difficulty.stabilityAssistOption = Row<StabilityAssistOption>();
        TransmissionOption transmission = Row<TransmissionOption>();
        SteeringOption steering = Row<SteeringOption>();
        SteerAssistOption steerAssist = Row<SteerAssistOption>();
        CameraFOVOption fov = Row<CameraFOVOption>();
        Frame();
        Assert.Equal("Stability - 50%", Label(stability));

        // One step on each row: difficulty to Hard, transmission to Manual, steering to 60%
        // (stored as 5), steer assist off and field of view to 68.
        difficulty.Next();
        transmission.Previous();
        steering.Next();
        steerAssist.Previous();
        fov.Previous();

        Assert.Equal("Difficulty - Hard", Label(difficulty));
        Assert.Equal("Stability - 0%", Label(stability));
        Assert.Equal("Transmission - Manual", Label(transmission));
        Assert.Equal("Steering - 60%", Label(steering));
        Assert.Equal(5, Saved(PlayerPrefsConstants.GAME_SETTINGS_STEERING_SENSITIVITY));
        Assert.Equal("Steer - Off", Label(steerAssist));
        Assert.Equal("Camera - 68", Label(fov));

        // A new PlayerManager creates the player car. After a frame, its Arcader has stability 0,
        // the gear display's parent is shown with Manual chosen, and the drivetrain has the torque
        // expected for these settings.
        WorldManager.playerManager = new PlayerManager();
        Arcader arcader = WorldManager.playerManager.PlayerObject.GetComponent<Arcader>();
        Frame();
        Assert.Equal(0f, arcader.stabilityHelperStrength);
        Assert.True(gearLabel.transform.parent.gameObject.activeSelf);
        Assert.Equal(510f, WorldManager.playerManager.PlayerObject.GetComponent<Drivetrain>().maxTorque);
        // The follow camera applies the stored field of view of 68 on its first frame.
        GameObject camera = new GameObject("Camera Main");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollowIsometric>();
        Frame();
        Assert.Equal(68f, camera.GetComponent<Camera>().fieldOfView);

        // Builds gates for difficulty 0 and 2, each with its own underline, and keeps the easy
        // gate to trigger it; its underline starts hidden.
        TutorialDifficultyChooser easy = null;
        foreach (int level in new[] { 0, 2 })
        {
            GameObject gate = new GameObject("Difficulty" + level);
            TutorialDifficultyChooser chooser = gate.AddComponent<TutorialDifficultyChooser>();
            chooser.difficulty = level;
            chooser.underlineObject = Child(gate, "Underline");
            if (level == 0) easy = chooser;
        }
        Frame();
        Assert.False(easy.underlineObject.activeSelf);
        GameObject car = new GameObject("Car");
        car.tag = "Car";
        // A collider tagged Car entering the easy gate sets difficulty 0 and stores stability 10.
        // It gives the car stability strength 1 and a new max power, underlines only this gate and
        // plays a sound.
        easy.gameObject.SendMessage("OnTriggerEnter", car.AddComponent<SphereCollider>());

        Assert.Equal(0, Saved(PlayerPrefsConstants.GAME_SETTINGS_DIFFICULTY));
        Assert.Equal(10, Saved(PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST));
        Assert.Equal(1f, arcader.stabilityHelperStrength);
        Assert.Equal(370f, WorldManager.playerManager.PlayerObject.GetComponent<Drivetrain>().maxPower);
        Assert.True(easy.underlineObject.activeSelf);
        // The hard gate's underline must be absent or hidden.
        Assert.False(GameObject.Find("Difficulty2/Underline") != null && GameObject.Find("Difficulty2/Underline").activeSelf);
        Assert.True(AudioSingleton.instance.GetComponentsInChildren<AudioSource>()[1 + 23].isPlaying);
        // No SaveGame.Save is called here, so the gate's stored stability is expected to last over
        // Restart on its own.
        Restart();
        Assert.Equal(10, Saved(PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST));
        NoExceptions();
    }

    [Fact]
    public void LanguageOptionSwitchesTextsAndFontsAndIsKept()
    {
        Menu();
        Font french = new Font();
        FontHolder.i.fr_fr = french;
        TMPro.TMP_FontAsset frenchTmp = new TMPro.TMP_FontAsset();
        TextMeshFontHolder.i.fr_fr = frenchTmp;
        Text title = new GameObject("Title").AddComponent<Text>();
        title.text = "txt_Low";
        // The texts hold keys, and LocalizeMe is expected to replace txt_Low with Low on the first
        // frame.
        title.gameObject.AddComponent<LocalizeMe>();
        TMPro.TextMeshPro title3D = new GameObject("Title3D").AddComponent<TMPro.TextMeshPro>();
        title3D.text = "txt_Medium";
        title3D.gameObject.AddComponent<LocalizeMe>();
        LanguageOption language = Row<LanguageOption>();
        MusicVolumeOption music = Row<MusicVolumeOption>();
        Frame();
        Assert.Equal("Low", title.text);
        Assert.Equal("Language", Label(language));

        // Three steps from the default language reach French, stored as the int of
        // SystemLanguage.French. The UI and TextMeshPro fonts switch to the French ones registered
        // above, and the music row keeps its label.
        for (int i = 0; i < 3; i++) language.Next();

        Assert.Equal((int)SystemLanguage.French, Saved(Localization.LANGUAGE_PREF));
        Assert.Equal(SystemLanguage.French, Localization.i.currentLanguage);
        Assert.Same(french, title.font);
        Assert.Same(frenchTmp, title3D.font);
        Assert.Equal("Low", title.text);
        Assert.Equal("Medium", title3D.text);
        Assert.Equal("Music - 100%", Label(music));
        SaveGame.Save();
        Restart();
        Assert.Equal(SystemLanguage.French, Localization.i.currentLanguage);
        NoExceptions();
    }

    [Fact]
    public void LocalizationCsvKeepsQuotedCommasAndEmptyCells()
    {
        // The input starts with a byte order mark and mixes CRLF and LF row ends. It also holds a
        // blank line, a quoted cell with a comma and doubled quotes, an empty cell and a quoted
        // line break.
        string[][] grid = CSVReader.SplitCsvGrid("\uFEFFID,English,Notes,Chinese\r\ntxt_a,\"One, \"\"two\"\"\",,Yi\n\ntxt_b,\"Line\nbreak\"\n");

        // Three rows come back, because the blank line and the trailing newline add none. Doubled
        // quotes become one quote and the empty Notes cell stays an empty string. Rows keep their
        // own lengths, and the byte order mark does not stay in front of ID.
        Assert.Equal(3, grid.Length);
        Assert.Equal(new[] { "txt_a", "One, \"two\"", "", "Yi" }, grid[1]);
        Assert.Equal(new[] { "txt_b", "Line\nbreak" }, grid[2]);
        Assert.Equal("ID", grid[0][0]);
    }

    [Fact]
    public void IdleMainMenuReturnsToTheSplashOnlyWhenTheSplashIsOn()
    {
        // Scene 3 holds the loading screen and scene 40 the main menu with an InactivityWatcher;
        // an idle menu is expected to load scene 2 only when the splash is on.
        EngineLoop.RegisterScene(3, "Loading", () => new GameObject("LoadingScreen").AddComponent<LoadingScreen>());
        EngineLoop.RegisterScene(40, "MainMenu", () =>
        {
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            new GameObject("InactivityWatcher").AddComponent<InactivityWatcher>();
        });
        Boot();
        SceneManager.LoadScene(40);
        Frame();
        SplashScreenOption splash = Row<SplashScreenOption>();
        Frame();
        splash.Previous();
        Assert.Equal("splash screen - off", Label(splash));

        // With the splash off, 210 idle seconds leave the menu in place.
        EngineLoop.Run(210f);
        Assert.Equal(40, SceneManager.GetActiveScene().buildIndex);

        // With the splash on, a key press restarts the idle time. After 150 seconds, a press and
        // 150 more, the menu is still scene 40 though 300 seconds have passed. Scene 2 must follow
        // within 70 more, so the limit lies between 150 and 220 seconds after the last input.
        splash.Next();
        EngineLoop.Run(150f);
        Input.SetKey(KeyCode.Space, true);
        Frame();
        Input.SetKey(KeyCode.Space, false);
        EngineLoop.Run(150f);
        Assert.Equal(40, SceneManager.GetActiveScene().buildIndex);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2, 70f));
        NoExceptions();
    }

    [Fact]
    public void SettingsSaveKeepsThemOverARestartAndCancelDoesNot()
    {
        Menu();
        MenuCamera();
        SettingsMenuNavigation nav = new GameObject("SettingsNavigation").AddComponent<SettingsMenuNavigation>();
        Frame();

        // The FOV key is changed behind the menu, and Cancel must discard it, so after Restart it
        // reads as the default 10.
        SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_CAMERA_FOV, 3);
        nav.Cancel();
        Restart();
        Assert.Equal(10, Saved(PlayerPrefsConstants.GAME_SETTINGS_CAMERA_FOV, 10));

        MenuCamera();
        nav = new GameObject("SettingsNavigation").AddComponent<SettingsMenuNavigation>();
        Frame();
        SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_CAMERA_FOV, 3);
        // Save logs a saving message and keeps the 3 over Restart.
        nav.Save();
        Assert.Contains("GameMessageDisplay: Saving Settings...", Debug.Lines);
        Restart();
        Assert.Equal(3, Saved(PlayerPrefsConstants.GAME_SETTINGS_CAMERA_FOV, 10));
        NoExceptions();
    }

    [Fact]
    public void ResetProgressKeepsWhatEachChoiceSays()
    {
        EngineLoop.RegisterScene(3, "Loading", () => new GameObject("LoadingScreen").AddComponent<LoadingScreen>());
        Menu();
        ResetProgress reset = new GameObject("ResetProgress").AddComponent<ResetProgress>();
        // Sets a world unlock, a car choice and a music volume. Resetting everything but settings
        // clears the first two, keeps volume 4 and turns steer assist back on. It then loads scene
        // 40 through the loading scene within 10 seconds.
        SaveGame.SetInt(PlayerPrefsConstants.WORLD_2_IS_UNLOCKED, 1);
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_CAR, 3);
        SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, 4);

        reset.ResetEverythingExceptSettings();

        Assert.Equal(0, Saved(PlayerPrefsConstants.WORLD_2_IS_UNLOCKED, 0));
        Assert.Equal(0, Saved(PlayerPrefsConstants.SELECTED_CAR, 0));
        Assert.Equal(4, Saved(PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, 10));
        SteerAssistOption steerAssist = Row<SteerAssistOption>();
        Frame();
        Assert.Equal("Steer - On", Label(steerAssist));
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 40, 10f));

        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_CAR, 3);
        // With these arguments the selected car survives while the music volume reads as the
        // default 10.
        ResetProgress.DoResetAllProgress(true, false);
        Assert.Equal(3, Saved(PlayerPrefsConstants.SELECTED_CAR, 0));
        Assert.Equal(10, Saved(PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, 10));
        NoExceptions();
    }
}
