/*
 * Menu trigger for Drift_Track_9. On a car's entry it records drift mode, track position 8 and
 * this leaderboard, saves, and loads level 29.
 */
using UnityEngine;

public class MenuItemDriftTrack9 : LevelMenuItem
{
	public override void Start()
	{
		leaderboard = Leaderboard.Drift_Track_9;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            LevelData.DriftTracksPosition = 8;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_9);
            // This persists both SetInt values before the level load that ends the handler.
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(29, 0.9f, 1f, Color.white);
		}
	}
}
