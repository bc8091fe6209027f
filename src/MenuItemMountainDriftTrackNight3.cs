/*
 * Night menu trigger for Night_Drift_Track_3 in world 2. A car entering it sets night drift
 * position 2, stores drift mode and this leaderboard, saves, and loads level 37.
 */
using UnityEngine;

public class MenuItemMountainDriftTrackNight3 : NightLevelMenuItem
{
	public override void Start()
	{
		leaderboard = Leaderboard.Night_Drift_Track_3;
		WorldNumber = 2;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            // The position and the WorldNumber set in Start are both 2 for this track.
            LevelData.NightDriftTracksPosition = 2;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Night_Drift_Track_3);
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
			AutoFade.LoadLevel(37, 0.9f, 1f, Color.white);
		}
	}
}
