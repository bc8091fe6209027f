/*
 * When a collider tagged "Car" enters the trigger, it selects the first gymkhana track, saves the
 * driftkhana mode and leaderboard, clears vibration and fades into scene 12.
 */
using UnityEngine;

public class TutorialMenuItemDriftkhana1 : MonoBehaviour
{
	private void OnTriggerEnter(Collider hit)
	{
		if (hit.CompareTag("Car"))
		{
			LevelData.GymkhanaTracksPosition = 0;
			SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int) GAME_MODES.DRIFTKHANA);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM,
				(int)LeaderBoardsEnum.DriftkhanaLeaderboardNumber);
			// The choices are written to storage before the scene load starts.
			SaveGame.Save();

			VibrationSingleton.instance.ClearVibration();
			AutoFade.LoadLevel(12, 0.9f, 1f, Color.white);
		}
	}
}
