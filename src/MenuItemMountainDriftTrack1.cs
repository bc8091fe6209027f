/*
 * Menu trigger for Mountain_Drift_Track_1. On a car's entry it sets the mountain drift position to
 * 0, stores drift mode and this leaderboard, and loads level 31.
 */
using UnityEngine;

public class MenuItemMountainDriftTrack1 : LevelMenuItem
{
	public override void Start()
	{
		// This is set before base.Start() so it is in place when the inherited start-up runs.
		leaderboard = Leaderboard.Mountain_Drift_Track_1;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            LevelData.MtnDriftTracksPosition = 0;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Mountain_Drift_Track_1);
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(31, 0.9f, 1f, Color.white);
		}
	}
}
