/*
 * Runs the in-game pause overlay, opened and closed by Escape or player 0's Rewired "Start"
 * button, and opened when the app is suspended. Every open or close path is gated by timeOut, a
 * cooldown in unscaled seconds, and by isWorldAnimationHappening. Show swaps input maps, mutes the
 * player's audio sources, fills the world progress labels and plays the animation before slowing
 * time. Hide restores time first and then reverses the rest. The public handlers Continue,
 * ResetCar, NavigateToMenu, ExitToDesktop and MoreGames, and the HideWorldInfoOnly coroutine, are
 * entry points for other code.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using Noodle;
using Rewired;

public class MenuPauseScreen : MonoBehaviour
{
    /// <summary>
    /// The first Canvas found among the children; activating or deactivating its GameObject shows
    /// or hides the whole overlay.
    /// </summary>
    private Canvas PauseScreen;
    /// <summary>
    /// These three labels stay null until InitText finds them by scene path, the first time Show or
    /// HideWorldInfoOnly runs.
    /// </summary>
    private Text WorldNumberText;
    private Text MissionsCompleteText;
    private Text EventChallengesCompleteText;
    /// <summary>
    /// The Continue button, selected again by ResetSelectedObject on every hide so the next opening
    /// starts on it.
    /// </summary>
    private GameObject FirstSelectedObject;
    private GameObject GearDisplayGameobject;
    private PauseAnimation pauseScreenAnimation;
    /// <summary>
    /// The logical paused state, flipped before the Show or Hide coroutine starts, so it can lead
    /// the visible animation.
    /// </summary>
    private bool isActive;
    /// <summary>
    /// True only while HideWorldInfoOnly runs; it blocks every toggle path, including ResetCar.
    /// </summary>
    private bool isWorldAnimationHappening;
    /// <summary>
    /// Counts unscaled seconds since the last toggle. Scaled time would barely move while paused at
    /// timeScale 0.001: 0.45 s would take 450 real seconds.
    /// </summary>
    private float timeOut;
    private const float TIME_OUT_TIME = 0.45f;

    public GameObject moreGamesButton;
    public UnityEngine.UI.Button aboveMoreGames;

    void Awake()
    {
        // Transform.Find returns null on a missing path, so a renamed Continue button makes this
        // line throw.
        FirstSelectedObject = transform.Find("Canvas/SafeRegionScale/Screens/SelectionOptions/Continue").gameObject;
        PauseScreen = GetComponentInChildren<Canvas>();
        pauseScreenAnimation = GetComponent<PauseAnimation>();

        // The animation is initialised before the canvas is deactivated.
        pauseScreenAnimation.Init();
        PauseScreen.gameObject.SetActive(false);
        isActive = isWorldAnimationHappening = false;
        // Starting at zero means no toggle is accepted until 0.45 s after Awake.
        timeOut = 0f;

        // Both maps start enabled; Show turns off only the default map and Hide turns it back on.
        ControlSchemeManager.EnableDefaultMap(true);
        ControlSchemeManager.EnableUIMap(true);

        CheatManager.ResetPauseScreenCheats();

        bool isTV = false;
        AndroidJavaClass  unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject  activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        unityPlayerClass.Dispose();
        // An early return leaves the more-games button visible and its navigation unchanged.
        if (activity == null) return; // not on Android: no activity, so no TV

        AndroidJavaClass  contextClass = new AndroidJavaClass ("android.content.Context");
        AndroidJavaObject uiModeService = contextClass.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");
        // getSystemService with UI_MODE_SERVICE returns Android's UiModeManager, whose current
        // mode type is compared with the TV constant below.
        AndroidJavaObject uiModeManager = activity.Call<AndroidJavaObject>("getSystemService", uiModeService);
        int currentModeType = uiModeManager.Call<int>("getCurrentModeType");
        
        AndroidJavaClass  configurationClass = new AndroidJavaClass ("android.content.res.Configuration");
        int UI_MODE_TYPE_TELEVISION = configurationClass.GetStatic<int>("UI_MODE_TYPE_TELEVISION");
        configurationClass.Dispose();
        uiModeManager.Dispose();
        uiModeService.Dispose();
        contextClass.Dispose();
        activity.Dispose();

        if(UI_MODE_TYPE_TELEVISION == currentModeType)
        {
            isTV = true;
        }
        
        if(isTV)
        {
            // With the button hidden, the button above loses its down link, so pad navigation
            // cannot move focus onto an inactive object.
            moreGamesButton.SetActive(false);
            Navigation nav = aboveMoreGames.navigation;
            nav.selectOnDown= null;
            aboveMoreGames.navigation = nav;
        }
    }

    void Update()
    {
        // Keeps growing whether or not the overlay is open, so the cooldown also covers time spent
        // paused.
        timeOut += Time.unscaledDeltaTime;

        if (!isActive)
        {
            // Called every frame while the overlay is closed; pause-screen cheats are updated only
            // while it is open.
            pauseScreenAnimation.DisableAudioFilter();
        }
        else
        {
            CheatManager.UpdatePauseScreenCheats();
        }

        UpdateInput();
    }


    void ResetTimeOutTime()
    {
        timeOut = 0f;
    }

    private void UpdateInput()
    {
        // Both inputs count only on the frame the press begins, so holding the button does not
        // toggle again.
        if(Input.GetKeyDown(KeyCode.Escape) || ReInput.players.GetPlayer(0).GetButtonDown("Start"))
        {
            if(!isWorldAnimationHappening)
            {
                // Each branch needs the cooldown. A press within 0.45 s of the last toggle is
                // dropped rather than queued.
                if(isActive && timeOut > TIME_OUT_TIME)
                {
                    ResetTimeOutTime();
                    isActive = false;
                    StartCoroutine(Hide());

                    // Closing resumes vibration here because Show paused it.
                    VibrationSingleton.instance.UnPause();
                }
                else if(!isActive && timeOut > TIME_OUT_TIME)
                {
                    ResetTimeOutTime();
                    isActive = true;
                    StartCoroutine(Show());
                }
            }
        }
    }

	void OnApplicationPause(bool pauseStatus)
	{
        // pauseStatus is true when the app goes to the background. This path only opens the
        // overlay; returning to the foreground leaves it open.
        if(pauseStatus && !isWorldAnimationHappening && !isActive && timeOut > TIME_OUT_TIME)
        {
            ResetTimeOutTime();
            isActive = true;
            StartCoroutine(Show());
        }
	}

    private void InitText()
    {
        // All three labels are looked up again if either of the first two is missing; the event
        // label is not part of the check.
        if(WorldNumberText == null || MissionsCompleteText == null)
        {
            // GameObject.Find returns null on a missing path, so GetComponent here throws if the
            // world info hierarchy is renamed.
            WorldNumberText = GameObject.Find("WorldInfo/WorldLabel").GetComponent<UnityEngine.UI.Text>();
            MissionsCompleteText = GameObject.Find("WorldInfo/MissionsComplete").GetComponent<UnityEngine.UI.Text>();
            EventChallengesCompleteText = GameObject.Find("WorldInfo/EventChallengesComplete").GetComponent<UnityEngine.UI.Text>();
        }
    }

    private void UpdateText()
    {
        if(WorldNumberText != null || MissionsCompleteText != null)
        {
            // The world number counts from 1, while EventChallengeProgress takes a 0-based index:
            // world 1 uses index 0 and world 5 uses index 4.
            int world = PlayerSpawnSingleton.instance.GetCurrentWorldNumber();
            string missionsText = string.Empty;
            string eventChallengesText = string.Empty;

            // Example: world 2 with 3 of 10 missions done gives "3 | 10" followed directly by the
            // txt_missions1 string, with no space added before it.
            switch(world)
            {
                case 1://World_1
                {
                    WorldNumberText.text = Localization.getString("txt_World") + " " + world;

                    // Once all missions are done, the counter is replaced by the txt_all1 string;
                    // event challenges follow the same rule with txt_all2.
                    if(WorldManager.missionManager.world_1_MissionManager.completedMissions
                        == WorldManager.missionManager.world_1_MissionManager.TOTAL_NUMBER_OF_MISSIONS)
                    {
                        missionsText = Localization.getString("txt_all1");
                    }
                    else
                    {
                        missionsText += WorldManager.missionManager.world_1_MissionManager.completedMissions;
                        missionsText += " | ";
                        missionsText += WorldManager.missionManager.world_1_MissionManager.TOTAL_NUMBER_OF_MISSIONS;
                        missionsText += Localization.getString("txt_missions1");
                    }

                    if(EventChallengeProgress.isAllEventChallengesComplete(0))
                    {
                        eventChallengesText = Localization.getString("txt_all2");
                    }
                    else
                    {
                        eventChallengesText += "" + EventChallengeProgress.GetNumberEventChallengesCompleteInCurrentWorld(0);
                        eventChallengesText += " | ";
                        eventChallengesText += EventChallengeProgress.World_1_Num_Event_Challenges;
                        eventChallengesText += Localization.getString("txt_event2");
                    }
                    break;
                }
                case 2://World_2
                {
                    WorldNumberText.text = Localization.getString("txt_World") + " " + world;

                    if(WorldManager.missionManager.world_2_MissionManager.completedMissions
                        == WorldManager.missionManager.world_2_MissionManager.TOTAL_NUMBER_OF_MISSIONS)
                    {
                        missionsText = Localization.getString("txt_all1");
                    }
                    else
                    {
                        missionsText += WorldManager.missionManager.world_2_MissionManager.completedMissions;
                        missionsText += " | ";
                        missionsText += WorldManager.missionManager.world_2_MissionManager.TOTAL_NUMBER_OF_MISSIONS;
                        missionsText += Localization.getString("txt_missions1");
                    }

                    if(EventChallengeProgress.isAllEventChallengesComplete(1))
                    {
                        eventChallengesText = Localization.getString("txt_all2");
                    }
                    else
                    {
                        eventChallengesText += "" + EventChallengeProgress.GetNumberEventChallengesCompleteInCurrentWorld(1);
                        eventChallengesText += " | ";
                        eventChallengesText += EventChallengeProgress.World_2_Num_Event_Challenges;
                        eventChallengesText += Localization.getString("txt_event2");
                    }
                    break;
                }
                case 3://World_3
                {
                    WorldNumberText.text = Localization.getString("txt_World") + " " + world;

                    if(WorldManager.missionManager.world_3_MissionManager.completedMissions
                        == WorldManager.missionManager.world_3_MissionManager.TOTAL_NUMBER_OF_MISSIONS)
                    {
                        missionsText = Localization.getString("txt_all1");
                    }
                    else
                    {
                        missionsText += WorldManager.missionManager.world_3_MissionManager.completedMissions;
                        missionsText += " | ";
                        missionsText += WorldManager.missionManager.world_3_MissionManager.TOTAL_NUMBER_OF_MISSIONS;
                        missionsText += Localization.getString("txt_missions1");
                    }

                    if(EventChallengeProgress.isAllEventChallengesComplete(2))
                    {
                        eventChallengesText = Localization.getString("txt_all2");
                    }
                    else
                    {
                        eventChallengesText += "" + EventChallengeProgress.GetNumberEventChallengesCompleteInCurrentWorld(2);
                        eventChallengesText += " | ";
                        eventChallengesText += EventChallengeProgress.World_3_Num_Event_Challenges;
                        eventChallengesText += Localization.getString("txt_event2");
                    }
                    break;
                }
                case 4://World_4
                {
                    WorldNumberText.text = Localization.getString("txt_World") + " " + world;

                    if(WorldManager.missionManager.world_4_MissionManager.completedMissions
                        == WorldManager.missionManager.world_4_MissionManager.TOTAL_NUMBER_OF_MISSIONS)
                    {
                        missionsText = Localization.getString("txt_all1");
                    }
                    else
                    {
                        missionsText += WorldManager.missionManager.world_4_MissionManager.completedMissions;
                        missionsText += " | ";
                        missionsText += WorldManager.missionManager.world_4_MissionManager.TOTAL_NUMBER_OF_MISSIONS;
                        missionsText += Localization.getString("txt_missions1");
                    }

                    if(EventChallengeProgress.isAllEventChallengesComplete(3))
                    {
                        eventChallengesText = Localization.getString("txt_all2");
                    }
                    else
                    {
                        eventChallengesText += "" + EventChallengeProgress.GetNumberEventChallengesCompleteInCurrentWorld(3);
                        eventChallengesText += " | ";
                        eventChallengesText += EventChallengeProgress.World_4_Num_Event_Challenges;
                        eventChallengesText += Localization.getString("txt_event2");
                    }
                    break;
                }
                case 5://World_5
                {
                    WorldNumberText.text = Localization.getString("txt_World") + " " + world;

                    if(WorldManager.missionManager.world_5_MissionManager.completedMissions
                        == WorldManager.missionManager.world_5_MissionManager.TOTAL_NUMBER_OF_MISSIONS)
                    {
                        missionsText = Localization.getString("txt_all1");
                    }
                    else
                    {
                        missionsText += WorldManager.missionManager.world_5_MissionManager.completedMissions;
                        missionsText += " | ";
                        missionsText += WorldManager.missionManager.world_5_MissionManager.TOTAL_NUMBER_OF_MISSIONS;
                        missionsText += Localization.getString("txt_missions1");
                    }

                    if(EventChallengeProgress.isAllEventChallengesComplete(4))
                    {
                        eventChallengesText = Localization.getString("txt_all2");
                    }
                    else
                    {
                        eventChallengesText += "" + EventChallengeProgress.GetNumberEventChallengesCompleteInCurrentWorld(4);
                        eventChallengesText += " | ";
                        eventChallengesText += EventChallengeProgress.World_5_Num_Event_Challenges;
                        eventChallengesText += Localization.getString("txt_event2");
                    }
                    break;
                }
                // Worlds 6 to 8 set only the label. missionsText and eventChallengesText stay empty, so
                // the mission and event lines are cleared.
                case 6://World_6
                {
                    WorldNumberText.text = Localization.getString("txt_World") + " " + world;
                    break;
                }
                case 7:
                {
                    // Worlds 7 and 8 show a localized track name in place of "World N".
                    WorldNumberText.text = Localization.getString("txt_Drift2");
                    break;
                }
                case 8:
                {
                    WorldNumberText.text = Localization.getString("txt_Driftkhana1");
                    break;
                }
                default:
                {
                    // An unknown world number prints a message and leaves the world label
                    // unchanged, but the mission lines below are still cleared.
                    print("ERROR: MUST ADD WORLD X MISSIONS TO THE PAUSE SCREEN");
                    break;
                }
            }
            // Both lines are written after the switch for every case, so any case that builds no
            // text blanks them.
            MissionsCompleteText.text = missionsText;
            EventChallengesCompleteText.text = eventChallengesText;
        }
        else
        {
            print("Pause Screen World Info Text is null");
        }
    }

    private IEnumerator Show()
    {
        // Clears legacy Input state so the press that opened the overlay is not read again this
        // frame.
        Input.ResetInputAxes();

        // Driving input stops while the UI map stays on for menu navigation.
        ControlSchemeManager.EnableDefaultMap(false);
        ControlSchemeManager.EnableUIMap(true);

        PauseScreen.gameObject.SetActive(true);

        // Hidden unconditionally; Hide shows it again only for a manual transmission.
        WorldManager.playerManager.gearDisplayGameObject.SetActive(false);

        VibrationSingleton.instance.Pause();

        // Mutes every AudioSource under the player object. Hide collects the set again to unmute
        // it, so sources added while paused get unmuted too.
        AudioSource[] playerAudio = WorldManager.playerManager.PlayerObject.GetComponentsInChildren<AudioSource>();
        foreach (AudioSource audio in playerAudio) 
            audio.mute = true;

        // Both branches call UpdateText; the null check only decides whether the labels must be
        // found first, so text is refreshed on every opening.
        if(WorldNumberText == null || MissionsCompleteText == null)
        {
            InitText();
            UpdateText();
        }
        else
        {
            UpdateText();
        }
        yield return StartCoroutine(pauseScreenAnimation.Show());
        // The slowdown starts only after the show animation has finished. At 0.001 the game runs
        // at a thousandth of normal speed.
        Time.timeScale = 0.001f;
    }

    private IEnumerator Hide()
    {
        // Normal speed comes back before anything else, so the hide animation and later
        // WaitForSeconds calls run in normal game time.
        Time.timeScale = 1f;

        AudioSource[] playerAudio = WorldManager.playerManager.PlayerObject.GetComponentsInChildren<AudioSource>();
        foreach (AudioSource audio in playerAudio) 
            audio.mute = false;

        ResetSelectedObject();

        yield return StartCoroutine(pauseScreenAnimation.Hide());

        // The canvas is switched off only after the hide animation has completed.
        PauseScreen.gameObject.SetActive(false);

        // Only the default map is touched; the UI map stays enabled from Awake and Show.
        ControlSchemeManager.EnableDefaultMap(true);

        pauseScreenAnimation.DisableBlur();

        // Matches the unconditional hide in Show: an automatic transmission leaves the gear
        // display hidden.
        if(!PlayerManager.isTransmissionAutomatic)
            WorldManager.playerManager.gearDisplayGameObject.SetActive(true);
    }

    /// <summary>
    /// A public coroutine, so callers must run it with StartCoroutine. Every toggle is blocked
    /// until it ends. The labels are refreshed the same way as in Show.
    /// </summary>
    public IEnumerator HideWorldInfoOnly()
    {
        isWorldAnimationHappening = true;

        PauseScreen.gameObject.SetActive(true);

        if(WorldNumberText == null || MissionsCompleteText == null)
        {
            InitText();
            UpdateText();
        }
        else
        {
            UpdateText();
        }

        yield return StartCoroutine(pauseScreenAnimation.HideWorldInfoOnly());

        // With an automatic transmission the canvas stays active after the animation.
        if(!PlayerManager.isTransmissionAutomatic)
            PauseScreen.gameObject.SetActive(false);

        isWorldAnimationHappening = false;
    }

    /// <summary>
    /// Uses the same guards as the key toggle and, like it, resumes vibration.
    /// </summary>
    public void Continue()
    {
        if(!isWorldAnimationHappening && isActive && timeOut > TIME_OUT_TIME)
        {
            ResetTimeOutTime();
            isActive = false;
            StartCoroutine(Hide());

            VibrationSingleton.instance.UnPause();
        }
    }

    private void ResetSelectedObject()
    {
        EventSystem.current.SetSelectedGameObject(FirstSelectedObject, null);
    }

    /// <summary>
    /// Unlike Continue, this checks no cooldown and leaves timeOut unchanged.
    /// </summary>
    public void ResetCar()
    {
        if(!isWorldAnimationHappening && isActive)
        {
            isActive = false;
            StartCoroutine(RespawnPlayer());

            VibrationSingleton.instance.UnPause();
        }
    }

    private IEnumerator RespawnPlayer()
    {
        // Waits for Hide to finish, so time is back to normal and the canvas is off before fading.
        yield return StartCoroutine(Hide());

        ResetSelectedObject();

        AutoFade.FadeForFun(999, 0.9f, 0f, Color.white);
        // timeScale is 1 here, so this wait lasts 0.9 real seconds before the respawn.
        yield return new WaitForSeconds(0.9f);

        // The respawn is skipped when no player manager exists, but the second fade still runs.
        if(WorldManager.playerManager != null)
        {
            WorldManager.playerManager.SpawnInOverworld();
        }

        AutoFade.FadeForFun(999, 0.0f, 1f, Color.white);
        yield return new WaitForSeconds(0.1f);
    }

    public void NavigateToMenu()
    {
        // Scene index 40 is loaded through AutoFade. The time scale is reset because an open
        // overlay leaves it at 0.001. isActive and the input maps are not changed.
        AutoFade.LoadLevel(40, 0.9f, 1f, Color.white);
        Time.timeScale = 1f;

        VibrationSingleton.instance.UnPause();
    }

    /// <summary>
    /// Resumes vibration and opens the NoodleSocial achievements view; nothing here quits the
    /// application.
    /// </summary>
    public void ExitToDesktop()
    {
        VibrationSingleton.instance.UnPause();

        Debug.Log("NoodleSocial.Instance.ShowAchievements");
        NoodleSocial.Instance.ShowAchievements();
    }

    public void MoreGames()
    {
        // Asks NoodleNewsManager to show its more-games screen; the pause state is not changed.
        NoodleNewsManager.Instance.ShowMoreGames();
    }
}
