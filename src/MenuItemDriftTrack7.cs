/*
 * Menu trigger for Drift_Track_7. When a car enters it, the trigger stores drift mode and this
 * leaderboard, saves, and then fades to level 27.
 */
using UnityEngine;

public class MenuItemDriftTrack7 : LevelMenuItem
{
	public override void Start()
	{
		// This is assigned before base.Start() so the value is already in place when the inherited
		// start-up runs.
		leaderboard = Leaderboard.Drift_Track_7;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            LevelData.DriftTracksPosition = 6;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_7);
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(27, 0.9f, 1f, Color.white);
		}
	}
}
