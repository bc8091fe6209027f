/*
 * Menu trigger for Mountain_Drift_Track_2. On a car's entry it sets the mountain drift position to
 * 1, stores drift mode and this leaderboard, and loads level 32.
 */
using UnityEngine;

public class MenuItemMountainDriftTrack2 : LevelMenuItem
{
	public override void Start()
	{
		leaderboard = Leaderboard.Mountain_Drift_Track_2;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            // Mountain tracks write MtnDriftTracksPosition, not DriftTracksPosition, while
            // GAME_MODE stays EVENT_DRIFT.
            LevelData.MtnDriftTracksPosition = 1;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Mountain_Drift_Track_2);
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(32, 0.9f, 1f, Color.white);
		}
	}
}
