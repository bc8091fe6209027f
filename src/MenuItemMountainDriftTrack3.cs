/*
 * Menu trigger for Mountain_Drift_Track_3. On a car's entry it sets the mountain drift position to
 * 2, stores drift mode and this leaderboard, and loads level 33.
 */
using UnityEngine;

public class MenuItemMountainDriftTrack3 : LevelMenuItem
{
	public override void Start()
	{
		leaderboard = Leaderboard.Mountain_Drift_Track_3;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		// Only objects tagged "Car" start the track; other colliders pass through with no effect.
		if(hit.CompareTag("Car"))
		{
            LevelData.MtnDriftTracksPosition = 2;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Mountain_Drift_Track_3);
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(33, 0.9f, 1f, Color.white);
		}
	}
}
