/*
 * Menu trigger for Drift_Track_8. When a car enters it, the trigger stores drift mode, track
 * position 7 and this leaderboard, then fades to level 28.
 */
using UnityEngine;

public class MenuItemDriftTrack8 : LevelMenuItem
{
	public override void Start()
	{
		leaderboard = Leaderboard.Drift_Track_8;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		// Any collider not tagged "Car" is ignored, so nothing is saved and no level is loaded.
		if(hit.CompareTag("Car"))
		{
            LevelData.DriftTracksPosition = 7;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_8);
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(28, 0.9f, 1f, Color.white);
		}
	}
}
