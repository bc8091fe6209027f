/*
 * Night menu trigger for Night_Drift_Track_2 in world 1. A car entering it sets night drift
 * position 1, stores drift mode and this leaderboard, saves, and loads level 36.
 */
using UnityEngine;

public class MenuItemMountainDriftTrackNight2 : NightLevelMenuItem
{
	public override void Start()
	{
		leaderboard = Leaderboard.Night_Drift_Track_2;
		WorldNumber = 1;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            // This position matches the WorldNumber of 1 set in Start.
            LevelData.NightDriftTracksPosition = 1;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Night_Drift_Track_2);
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
			AutoFade.LoadLevel(36, 0.9f, 1f, Color.white);
		}
	}
}
