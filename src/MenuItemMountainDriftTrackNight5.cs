/*
 * Night menu trigger for Night_Drift_Track_5 in world 4. A car entering it sets night drift
 * position 4, stores drift mode and this leaderboard, saves, and loads level 39.
 */
using UnityEngine;

public class MenuItemMountainDriftTrackNight5 : NightLevelMenuItem
{
	public override void Start()
	{
		leaderboard = Leaderboard.Night_Drift_Track_5;
		WorldNumber = 4;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            LevelData.NightDriftTracksPosition = 4;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Night_Drift_Track_5);
            SaveGame.Save();
            SavePlayerSpawn();
			// Vibration is cleared before the fade starts the level load.
			VibrationSingleton.instance.ClearVibration();
			AutoFade.LoadLevel(39, 0.9f, 1f, Color.white);
		}
	}
}
