/*
 * Night menu trigger for Night_Drift_Track_4 in world 3. A car entering it sets night drift
 * position 3, stores drift mode and this leaderboard, saves, and loads level 38.
 */
using UnityEngine;

public class MenuItemMountainDriftTrackNight4 : NightLevelMenuItem
{
	public override void Start()
	{
		leaderboard = Leaderboard.Night_Drift_Track_4;
		WorldNumber = 3;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            LevelData.NightDriftTracksPosition = 3;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Night_Drift_Track_4);
            SaveGame.Save();
            // The player spawn is recorded after the save call and before the level is loaded.
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
			AutoFade.LoadLevel(38, 0.9f, 1f, Color.white);
		}
	}
}
