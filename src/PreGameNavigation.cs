/*
 * Moves from the pregame screen to the overworld, the platform leaderboards, the pregame camera
 * view or a replay of the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreGameNavigation : MonoBehaviour
{
	private PreGameCameraMover cameraMover;
	// Use this for initialization
	void Start ()
	{
		cameraMover = GameObject.Find("PreGameScreens/Camera").GetComponent<PreGameCameraMover>();
		// A flag left set after a replay reopens the leaderboards at once; GoToPreGame clears it.
		if ( UIStateCache.ReturnToPregameLeaderboardsAfterReplay ) 
        {
			GoToLeaderboard();
		}
	}
	
	public void GoToOverworld( bool isBackButton = false )
	{
		VibrationSingleton.instance.ClearVibration();
        PreGameScreen.NotifyExitingEvent();
		if( UIStateCache.SpawnInMainMenuEventList )
		{
			AutoFade.LoadLevel( 40, 0.9f, 1f, Color.white );
		}
		else
		{
			AutoFade.LoadLevel( 6, 0.9f, 1f, Color.white );
		}
	}

	public void GoToLeaderboard()
	{
		// The saved leaderboard enum, or world 1 easy drift when none is saved, indexes the id
		// table.
		Noodle.NoodleSingleton< Noodle.NoodleSocial >.Instance.ShowLeaderboards( LeaderboardTypes.k_AndroidIds[ SaveGame.GetInt( PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM,
			( int ) LeaderboardTypes.E.WORLD_1_DRIFT_EASY ) ] );
	}

	public void GoToLeaderboardPostGame()
	{
		GoToLeaderboard();
	}

	public void GoToPreGame()
	{
		UIStateCache.ReturnToPregameLeaderboardsAfterReplay = false;
		cameraMover.MoveToPreGame();
	}

	public void LoadReplay()
	{
		GameStates.SetState( GameStates.CURRENT_STATE.REPLAY );
		// Resets the time scale, which the pause screen can leave near zero, before reloading.
		Time.timeScale = 1f;
		AutoFade.LoadLevel( SceneManager.GetActiveScene().buildIndex, 0.01f, 1f, Color.white );
	}
}
