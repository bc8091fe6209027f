/*
 * Drives a menu whose panels are laid out in one scene by sliding the camera between per-panel
 * anchor transforms. Awake looks up every anchor and the EventSystem by scene path. Each Move
 * method, called by the panel navigation scripts, selects the panel's first UI element, records
 * the panel in currentTarget and starts a smoothed camera slide. The isAnimating flag lets only
 * one slide run at a time, so calls made during a slide are dropped. Cancel input goes through
 * back(), which sends the camera to the current panel's parent or quits from the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Rewired;

public class CameraMover : MonoBehaviour
{
    /// <summary>
    /// Set by IsCoroutineRunning when a slide is claimed and cleared by MoveCamera when the slide
    /// ends; while it is true, every Move call does nothing.
    /// </summary>
    bool isAnimating;

    /// <summary>
    /// Names the panel the camera is on, which back() uses to choose the parent panel. Settings is
    /// the first member, so it is currentTarget's value until a StartCameraAt method or a Move
    /// method assigns one.
    /// </summary>
    private enum Target
    {
        Settings, MainMenu, SelectEvent, SelectCar, Challenges, Leaderboard, Credits, Controls, ViewControls, ResetProgress, AudioSettings, GraphicsSettings, KeyboardControls, XboxControls, PS4Controls
    };

    /// <summary>
    /// Each anchor is the CameraTarget child under a panel's Canvas path, found in Awake. The
    /// camera stops at a fixed x and z offset from the anchor, not on it.
    /// </summary>
    private Transform SettingsTarget;
    private Transform MainMenuTarget;
    private Transform SelectEventTarget;
    private Transform SelectCarTarget;
    private Transform ChallengesTarget;
    private Transform LeaderboardTarget;
    private Transform CreditsTarget;
    private Transform ControlsTarget;
    private Transform ViewControlsTarget;
    private Transform ResetProgressTarget;
    private Transform AudioSettingsTarget;
    private Transform GraphicsSettingsTarget;
    private Target currentTarget;

    private EventSystem eventSystem;


    //first selected buttons
    public GameObject SettingsFirstSelected;
    public GameObject MainMenuFirstSelected;
    public GameObject SelectEventFirstSelected;
    public GameObject SelectCarFirstSelected;
    public GameObject ChallengesFirstSelected;
    public GameObject LeaderboardsFirstSelected;
    public GameObject CreditsFirstSelected;
    public GameObject ControlsFirstSelected;
    public GameObject ViewControlsFirstSelected;
    public GameObject ResetProgressFirstSelected;
    public GameObject AudioSettingsFirstSelected;
    public GameObject GraphicsSettingsFirstSelected;

    //PC + Console/keyboard only
    private Transform KeyboardControlsTarget;
    private Transform XboxControlsTarget;
    private Transform PS4ControlsTarget;
    public GameObject KeyboardControlsFirstSelected;
    public GameObject XboxControlsFirstSelected;
    public GameObject PS4ControlsFirstSelected;

    /// <summary>
    /// Every lookup expects its exact path to exist and be active here, because GameObject.Find
    /// skips inactive objects and GetComponent on the null result throws, which ends the rest of
    /// Awake.
    /// </summary>
    void Awake()
    {
        SettingsTarget = GameObject.Find("Canvas/Settings/CameraTarget").GetComponent<Transform>();
        MainMenuTarget = GameObject.Find("Canvas/MainMenu/CameraTarget").GetComponent<Transform>();
        SelectEventTarget = GameObject.Find("Canvas/SelectEvent/CameraTarget").GetComponent<Transform>();
        SelectCarTarget = GameObject.Find("Canvas/SelectCar/CameraTarget").GetComponent<Transform>();
        ChallengesTarget = GameObject.Find("Canvas/Challenges/CameraTarget").GetComponent<Transform>();
        LeaderboardTarget = GameObject.Find("Canvas/Leaderboard/CameraTarget").GetComponent<Transform>();
        CreditsTarget = GameObject.Find("Canvas/Credits/CameraTarget").GetComponent<Transform>();
        ControlsTarget = GameObject.Find("Canvas/Controls/CameraTarget").GetComponent<Transform>();
        ResetProgressTarget = GameObject.Find("Canvas/ResetProgress/CameraTarget").GetComponent<Transform>();
        AudioSettingsTarget = GameObject.Find("Canvas/Audio/CameraTarget").GetComponent<Transform>();
        GraphicsSettingsTarget = GameObject.Find("Canvas/Graphics/CameraTarget").GetComponent<Transform>();

        KeyboardControlsTarget = null;
        PS4ControlsTarget = null;
        XboxControlsTarget = null;

        // These three objects are switched off before the PC lookups below. Those lookups still
        // work because the PC paths are not under the switched-off objects, and Find cannot see
        // inactive ones.
        GameObject.Find("Canvas/Settings/Consoles").SetActive(false);
        GameObject.Find("Canvas/Controls/PS4").SetActive(false);
        GameObject.Find("Canvas/Controls/XBone").SetActive(false);

        //PC Only
        KeyboardControlsTarget = GameObject.Find("Canvas/Controls/PC/KeyboardControls/CameraTarget").GetComponent<Transform>();
        XboxControlsTarget = GameObject.Find("Canvas/Controls/PC/XboxControls/CameraTarget").GetComponent<Transform>();
        PS4ControlsTarget = GameObject.Find("Canvas/Controls/PC/PS4Controls/CameraTarget").GetComponent<Transform>();

        //Common
        ViewControlsTarget = GameObject.Find("Canvas/ViewControls/CameraTarget").GetComponent<Transform>();

        // Sets the size on the first entry of Camera.allCameras rather than on a camera attached
        // to this GameObject.
        Camera.allCameras[0].orthographicSize = 38f;

        //first selected
        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        isAnimating = false;

    }

    /// <summary>
    /// Rewired player 0's UICancel action and the Escape key both call back(), once per press,
    /// since both checks fire only on the frame the input goes down.
    /// </summary>
    void Update()
    {
        if (ReInput.players.GetPlayer(0).GetButtonDown("UICancel") || Input.GetKeyDown(KeyCode.Escape))
        {
            back();
        }
    }

    /// <summary>
    /// SelectCar returns to the main menu like Settings, SelectEvent and Credits, and a back press
    /// on the main menu quits the application. Each branch calls a Move method, so a press made
    /// during a slide is dropped, not queued.
    /// </summary>
    public void back()
    {
        switch (currentTarget)
        {
            case Target.MainMenu:
                Application.Quit();
                break;

            case Target.Settings:
            case Target.SelectEvent:
            case Target.Credits:
                MoveToMainMenu();
                break;

            case Target.Controls:
            case Target.ResetProgress:
            case Target.AudioSettings:
            case Target.GraphicsSettings:
                MoveToSettings();
                break;

            case Target.ViewControls:
                MoveToControls();
                break;

            case Target.KeyboardControls:
            case Target.XboxControls:
            case Target.PS4Controls:
                MoveToViewControls();
                break;

            case Target.Challenges:
            case Target.Leaderboard:
                MoveToSelectEvent();
                break;

            case Target.SelectCar:
                MoveToMainMenu();
                break;
        }
    }

    /// <summary>
    /// Places the camera at once, using the same -20 x and -30 z offset as NavigateTo and keeping
    /// its y. It changes neither isAnimating nor the selected UI element.
    /// </summary>
    public void StartCameraAtDefaultPosition()
    {
        transform.position = new Vector3(MainMenuTarget.position.x - 20, transform.position.y, MainMenuTarget.position.z - 30);
        currentTarget = Target.MainMenu;
    }

    /// <summary>
    /// Places the camera at once on the event list, like the default start, and also selects that
    /// panel's first button.
    /// </summary>
    public void StartCameraAtEventSelection()
    {
        transform.position = new Vector3(SelectEventTarget.position.x - 20, transform.position.y, SelectEventTarget.position.z - 30);
        eventSystem.SetSelectedGameObject(SelectEventFirstSelected);
        currentTarget = Target.SelectEvent;
    }

    /// <summary>
    /// Each Move method runs the same steps: claim the lock, select the first element, start the
    /// slide, then record the panel. currentTarget changes at once, so back() during a slide
    /// already sees the destination.
    /// </summary>
    public void MoveToChallenges()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(ChallengesFirstSelected);

            StartCoroutine(MoveCamera(ChallengesTarget.position));
            currentTarget = Target.Challenges;
        }
    }

    public void MoveToLeaderboards()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(LeaderboardsFirstSelected);

            StartCoroutine(MoveCamera(LeaderboardTarget.position));
            currentTarget = Target.Leaderboard;
        }
    }

    public void MoveToSelectEvent()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(SelectEventFirstSelected);

            StartCoroutine(MoveCamera(SelectEventTarget.position));
            currentTarget = Target.SelectEvent;
            // Going to the event list clears this UIStateCache flag; no other method here changes
            // it.
            UIStateCache.ReturnToMainMenuLeaderboardsAfterReplay = false;
        }
    }

    public void MoveToSelectCar()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(SelectCarFirstSelected);

            StartCoroutine(MoveCamera(SelectCarTarget.position));
            currentTarget = Target.SelectCar;
        }
    }

    public void MoveToSettings()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(SettingsFirstSelected);

            StartCoroutine(MoveCamera(SettingsTarget.position));
            currentTarget = Target.Settings;
        }
    }

    public void MoveToMainMenu()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(MainMenuFirstSelected);

            StartCoroutine(MoveCamera(MainMenuTarget.position));
            currentTarget = Target.MainMenu;
            MainMenuNavigation.IsInTopMainMenu = true;
        }
    }

    public void MoveToCredits()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(CreditsFirstSelected);

            StartCoroutine(MoveCamera(CreditsTarget.position));
            currentTarget = Target.Credits;
        }
    }

    public void MoveToControls()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(ControlsFirstSelected);

            StartCoroutine(MoveCamera(ControlsTarget.position));
            currentTarget = Target.Controls;
        }
    }

    public void MoveToResetProgress()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(ResetProgressFirstSelected);

            StartCoroutine(MoveCamera(ResetProgressTarget.position));
            currentTarget = Target.ResetProgress;
        }
    }

    public void MoveToAudio()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(AudioSettingsFirstSelected);

            StartCoroutine(MoveCamera(AudioSettingsTarget.position));
            currentTarget = Target.AudioSettings;
        }
    }

    public void MoveToGraphics()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(GraphicsSettingsFirstSelected);

            StartCoroutine(MoveCamera(GraphicsSettingsTarget.position));
            currentTarget = Target.GraphicsSettings;
        }
    }

    public void MoveToViewControls()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(ViewControlsFirstSelected);

            StartCoroutine(MoveCamera(ViewControlsTarget.position));
            currentTarget = Target.ViewControls;
        }
    }

    public void MoveToKeyboardControls()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(KeyboardControlsFirstSelected);
            
            StartCoroutine(MoveCamera(KeyboardControlsTarget.position));
            currentTarget = Target.KeyboardControls;
        }
    }

    public void MoveToXboxControls()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(XboxControlsFirstSelected);

            StartCoroutine(MoveCamera(XboxControlsTarget.position));
            currentTarget = Target.XboxControls;
        }
    }

    public void MoveToPS4Controls()
    {
        if (!IsCoroutineRunning())
        {
            eventSystem.SetSelectedGameObject(PS4ControlsFirstSelected);

            StartCoroutine(MoveCamera(PS4ControlsTarget.position));
            currentTarget = Target.PS4Controls;
        }
    }

    /// <summary>
    /// Checks and claims in one call. When idle it sets isAnimating and returns false, so the
    /// caller goes ahead; when busy it returns true. A caller that gets false holds the lock, which
    /// only MoveCamera releases, so it must start MoveCamera.
    /// </summary>
    bool IsCoroutineRunning(){
        if(!isAnimating){
            isAnimating = true;
            return false;
        }else{
            return true;
        }
    }

    /// <summary>
    /// Waits for the nested NavigateTo slide to finish before releasing the lock, so the lock
    /// covers the whole movement.
    /// </summary>
    IEnumerator MoveCamera(Vector3 target)
    {
        yield return StartCoroutine(NavigateTo(target));

        isAnimating = false;
    }

    /// <summary>
    /// For an anchor at (100, 5, 50) with the camera at y 40, the goal is (80, 40, 20). SmoothDamp
    /// gets the same 0.15 s as the loop's run time, so the camera is usually short of the goal when
    /// the loop ends, and the final assignment snaps it there. A direct call skips isAnimating.
    /// </summary>
    public IEnumerator NavigateTo(Vector3 target)
    {
        target = new Vector3(target.x - 20, transform.position.y, target.z - 30);

        float elapsedTime = 0;
        float smoothTime = 0.15f;
        Vector3 velocity = Vector3.zero;
        while (elapsedTime < smoothTime)
        {
            transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, smoothTime);
            // At 60 frames per second the loop runs for about nine frames.
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.position = target;
    }
}
