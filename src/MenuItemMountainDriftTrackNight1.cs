/*
 * Night menu trigger for Night_Drift_Track_1 in world 0. A car entering it sets night drift
 * position 0, stores drift mode and this leaderboard, saves, and loads level 35.
 */
using UnityEngine;

public class MenuItemMountainDriftTrackNight1 : NightLevelMenuItem
{
	public override void Start()
	{
		leaderboard = Leaderboard.Night_Drift_Track_1;
		// WorldNumber and leaderboard are both set before base.Start() so both are in place when
		// it runs.
		WorldNumber = 0;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            LevelData.NightDriftTracksPosition = 0;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Night_Drift_Track_1);
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
			AutoFade.LoadLevel(35, 0.9f, 1f, Color.white);
		}
	}
}
