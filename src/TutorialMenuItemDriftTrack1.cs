/*
 * When a collider tagged "Car" enters the trigger, it selects the first drift track, saves the
 * drift-circuit mode and leaderboard, clears vibration and fades into scene 21.
 */
using UnityEngine;

public class TutorialMenuItemDriftTrack1 : MonoBehaviour
{
	private void OnTriggerEnter(Collider hit)
	{
		if (hit.CompareTag("Car"))
		{
			LevelData.DriftTracksPosition = 0;
			SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int) GAME_MODES.DRIFT_CIRCUIT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 
				(int)LeaderBoardsEnum.DriftCircuitLeaderboardNumber);
			// The choices are written to storage before the scene load starts.
			SaveGame.Save();

			VibrationSingleton.instance.ClearVibration();
			AutoFade.LoadLevel(21, 0.9f, 1f, Color.white);
		}
	}
}
