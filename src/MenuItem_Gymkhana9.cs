/*
 * Level-select trigger for Driftkhana track 9: when a collider tagged Car enters, it saves the
 * game mode, leaderboard and track index, records the spawn, stops vibration and fades into scene
 * 20.
 */
using UnityEngine;

public class MenuItem_Gymkhana9 : LevelMenuItem {

	public MenuItem_Gymkhana9 () {
	}

	public override void Start()
	{
		leaderboard = Leaderboard.Driftkhana_Track_9;
		
		base.Start();
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car")) {
			LevelData.GymkhanaTracksPosition = 8;
			SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE,(int)GameMode.Driftkhana);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM,(int)Leaderboard.Driftkhana_Track_9);
			SaveGame.Save();
			
			SavePlayerSpawn();

			VibrationSingleton.instance.ClearVibration();
			AutoFade.LoadLevel(20, 0.9f, 1, Color.white);
		}
	}
}
