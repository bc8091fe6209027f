/*
 * Menu trigger for the first drift tutorial. A car entering it sets tutorial mode, tutorial
 * position 0 and this leaderboard, saves, and fades to level 7.
 */
using UnityEngine;

public class MenuItemDriftTutorial : LevelMenuItem
{
	public override void Start()
	{
		leaderboard = Leaderboard.Drift_Tutorial_1;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            LevelData.TutorialTracksPosition = 0;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_TUTORIALS);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Tutorial_1);
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            // The level load comes last, after saving, recording the player spawn and clearing
            // vibration.
            AutoFade.LoadLevel(7, 0.9f, 1f, Color.white);
		}
	}
}
