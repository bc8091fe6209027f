/*
 * Menu trigger for Mountain_Drift_Track_4. On a car's entry it sets the mountain drift position to
 * 3, stores drift mode and this leaderboard, and loads level 34.
 */
using UnityEngine;

public class MenuItemMountainDriftTrack4 : LevelMenuItem
{
	public override void Start()
	{
		leaderboard = Leaderboard.Mountain_Drift_Track_4;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            LevelData.MtnDriftTracksPosition = 3;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Mountain_Drift_Track_4);
            // Save runs after both SetInt calls so the mode and leaderboard are stored together
            // before the level changes.
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(34, 0.9f, 1f, Color.white);
		}
	}
}
