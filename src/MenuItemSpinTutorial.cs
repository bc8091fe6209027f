/*
 * Menu trigger for the spin tutorial. A car entering it sets tutorial mode, tutorial position 4
 * and leaderboard Driftkhana_Tutorial_2, saves, and fades to level 11.
 */
using UnityEngine;

public class MenuItemSpinTutorial : LevelMenuItem
{
	public override void Start()
	{
		// This is set before base.Start() so it is in place when the inherited start-up runs.
		leaderboard = Leaderboard.Driftkhana_Tutorial_2;
		base.Start();
	}

	private void OnTriggerEnter(Collider hit)
	{
		if(hit.CompareTag("Car"))
		{
            LevelData.TutorialTracksPosition = 4;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_TUTORIALS);
            SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Tutorial_2);
            SaveGame.Save();
            SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
			AutoFade.LoadLevel(11, 0.9f, 1f, Color.white);
		}
	}
}
