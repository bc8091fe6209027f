/*
 * A plain class, not a MonoBehaviour, whose Update sets the HUD, pre-game navigation, countdown
 * overlay, player audio and, on night events, the night lights to match GameStates.currentState.
 * The constructor looks up the scene objects once, so it must run after PreGame, CountdownOverlay
 * and InGameOverlay exist and Camera.main is set. Update reapplies the same settings on every call
 * rather than reacting to transitions, so a state's settings hold for as long as that state lasts.
 */
using UnityEngine;
using Noodle;

public class ScreenManager
{
	public PreGameScreen pregameScreen;
	private CountdownTimer countDownScreen;
	private GameObject gameobjectInGameHUD;
    private bool isNightEvent;
    private TheDarkKnightManager theDarkKnightManager;
    private UnityStandardAssets.ImageEffects.BlurOptimized cameraBlur;


    public ScreenManager ()
	{
		pregameScreen = GameObject.Find ("PreGame").GetComponent<PreGameScreen> ();
		countDownScreen = GameObject.Find ("CountdownOverlay").GetComponent<CountdownTimer> ();
        gameobjectInGameHUD = GameObject.Find ("InGameOverlay");
        // A night event is recognised only by an object named TheDarkKnightManager being present.
        // Without it, theDarkKnightManager stays null and isNightEvent false, so every light call
        // below is skipped.
        if(GameObject.Find("TheDarkKnightManager") != null){
            theDarkKnightManager = GameObject.Find("TheDarkKnightManager").GetComponent<TheDarkKnightManager>();
        }

        // Camera.main must carry a BlurOptimized component; RUNNING turns it off and no state here
        // turns it back on.
        cameraBlur = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();

        if(theDarkKnightManager == null){
            isNightEvent = false;
        }else{
            isNightEvent = true;
        }
	}

    public void OnGameOver(){
        pregameScreen.OnGameOver();
    }

	public void Update ()
	{
		// Before the race, the HUD is hidden, pre-game navigation is on, audio is muted and the
		// countdown is off. On night events the scene lights are on and the headlights off.
		if (GameStates.currentState == GameStates.CURRENT_STATE.PREGAME) {
            gameobjectInGameHUD.SetActive(false);
            pregameScreen.ToggleNavigation(true);
            GameEntryPoint.levelManager.playerManager.MuteAllAudioSources();
            countDownScreen.Toggle(false);
            if (isNightEvent) {
                theDarkKnightManager.ToggleLights(true);
                theDarkKnightManager.TogglePlayerHeadlights(false);
            }
		} else if (GameStates.currentState == GameStates.CURRENT_STATE.COUNTDOWN) {
            gameobjectInGameHUD.SetActive(false);
		    if(pregameScreen!= null)
		        pregameScreen.ToggleNavigation(false);
            countDownScreen.Toggle(true);
            GameEntryPoint.levelManager.playerManager.MuteAllAudioSources();
            if (isNightEvent) {
                theDarkKnightManager.ToggleLights(false);
                theDarkKnightManager.TogglePlayerHeadlights(true);
            }
        }else if(GameStates.currentState == GameStates.CURRENT_STATE.RUNNING){
            GameEntryPoint.levelManager.playerManager.UnMuteAllAudioSources();
            gameobjectInGameHUD.SetActive(true);
		    if(pregameScreen!= null)
		        pregameScreen.ToggleNavigation(false);
            countDownScreen.Toggle(false);
            cameraBlur.enabled = false;
            if (isNightEvent) {
                theDarkKnightManager.ToggleLights(false);
                theDarkKnightManager.TogglePlayerHeadlights(true);
            }
        } else if (GameStates.currentState == GameStates.CURRENT_STATE.PAUSED) {
            GameEntryPoint.levelManager.playerManager.MuteAllAudioSources();
            gameobjectInGameHUD.SetActive(false);
        } else if (GameStates.currentState == GameStates.CURRENT_STATE.GAME_OVER) {
            GameEntryPoint.levelManager.playerManager.MuteAllAudioSources();
            gameobjectInGameHUD.SetActive(false);
            if (isNightEvent) {
                theDarkKnightManager.ToggleLights(true);
                theDarkKnightManager.TogglePlayerHeadlights(false);
            }
        } else if (GameStates.currentState == GameStates.CURRENT_STATE.REPLAY) {
            GameEntryPoint.levelManager.playerManager.MuteAllAudioSources();
            gameobjectInGameHUD.SetActive(false);
            if(pregameScreen!= null)
                pregameScreen.ToggleNavigation(false);
            countDownScreen.Toggle(false);
            if (isNightEvent) {
                theDarkKnightManager.ToggleLights(false);
                theDarkKnightManager.TogglePlayerHeadlights(true);
            }
        }
	}

    public bool IsNightEvent(){
        return isNightEvent;
    }
}
