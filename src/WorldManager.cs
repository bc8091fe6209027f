/*
 * Sets up free roam by creating the static mission and player managers that other scripts reach
 * through this class, then plays the tutorial cutscene once or skips it. Update runs the player
 * manager only while neither a flagged animation nor the tutorial is playing, and OnDisable clears
 * both static managers.
 */
using UnityEngine;

public class WorldManager : MonoBehaviour {
	public static MissionManager missionManager;
	public static PlayerManager playerManager;
	private TutorialCutscene tutorialCutscene;
	private MenuPauseScreen menuPauseScreen;
    public static bool isAnimationOrCutsceneRunning;

    private void Awake () {
		print ("---------------------Free Roam---------------------");

      missionManager = new MissionManager ();

      PlayerSpawnSingleton.instance.InitWorldLocations();

      playerManager = new PlayerManager ();
      menuPauseScreen = GameObject.Find("OverworldPauseOverlay").GetComponent<MenuPauseScreen>();
      tutorialCutscene = GameObject.Find("TutorialManager").GetComponent<TutorialCutscene>();
	  isAnimationOrCutsceneRunning = false;

	  // Players who already finished the drift tutorial are marked as having seen the cutscene, so
	  // it does not play for them.
	  int playedTutorialCutscene = SaveGame.GetInt (PlayerPrefsConstants.NEW_TUTORIAL_CUTSCENE_PLAYED, 0);
      if (playedTutorialCutscene == 0 && SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_COMPLETED_DRIFT_TUTORIAL, 0) == 1) {
      	playedTutorialCutscene = 1;
      	SaveGame.SetInt (PlayerPrefsConstants.NEW_TUTORIAL_CUTSCENE_PLAYED, 1);
      	SaveGame.Save();
      }
        
	  if (playedTutorialCutscene == 0) {
	  	print ("playing drift tutorial cutscene");
      	// The flag is written and saved in this same Awake, so the cutscene plays once even if the
      	// player leaves before it ends.
      	SaveGame.SetInt (PlayerPrefsConstants.NEW_TUTORIAL_CUTSCENE_PLAYED, 1);
	  	tutorialCutscene.Play();
        SaveGame.Save();
      }
      else {
      	print ("skipping drift tutorial cutscene");
      	StartCoroutine(menuPauseScreen.HideWorldInfoOnly());
      	tutorialCutscene.SkipCutscene();
      }

       StartCoroutine(playerManager.StartInFirstGearHack());
    }

    private void Update () {
    	if (!isAnimationOrCutsceneRunning && !tutorialCutscene.isAnimating) {
	    		playerManager.Update();
	    	}
    }

    private void OnDisable()
    {     
        missionManager = null;
        playerManager = null;
    }
}
