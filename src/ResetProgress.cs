/*
 * Clears the save data while optionally keeping two groups of keys. The first group is progress:
 * the completion flag, the selected car, colour and livery, and each world's night-event unlock.
 * The second is the game settings. DoResetAllProgress reads every kept value first, deletes the
 * save, writes back the groups its flags choose, saves, resets the UI state cache and fades to
 * another level. The three public methods are presets of the two flags.
 */
using UnityEngine;
using Rewired;

public class ResetProgress : MonoBehaviour
{
	public void ResetFreeRoamAndEvents()
	{
		// Keeps both groups, so only keys outside them are cleared.
		DoResetAllProgress( true, true );
	}
	
	public void ResetEverythingExceptSettings()
	{
		// Keeps the settings but drops the progress group too.
		DoResetAllProgress( false, true );
	}
	
	public void ResetEverything()
	{
		// Keeps nothing, so every setting falls back to the default its reader passes to GetInt.
		DoResetAllProgress( false, false );
	}
	
	/* Needed to add a way to reset everything without clearing these keys.
	 * */
	public static void DoResetAllProgress( bool gameCompletion, bool saveSettings )
	{
		print( "RESET ALL PROGRESS" );
		
		//save settings
		int quality = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_QUALITY_LEVEL, NoodleDefaultQualitySetting.getDefaultQualitySetting());
		// For the settings that the option classes read, these defaults match theirs (fullscreen
		// 1, music 10, difficulty 1, stability 5, controller 0). A key that was never set is
		// therefore written back with the value the menu would already show.
		int fullscreen = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_FULLSCREEN, 1 );
		int vsync = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_VSYNC, 0 );
		int resW = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_WIDTH, 0 );
		int resH = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_HEIGHT, 0 );
		int splash = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_SPLASH_SCREEN, 1 );
		
		int fov = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_CAMERA_FOV, 10 );
		
		int music = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, 10 );
		int effects = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_EFFECTS_VOLUME, 10 );
		int vibration = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_VIBRATION, 10 );
		
		int steering = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_STEERING_SENSITIVITY, 4 );
		int transmission = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_AUTOMATIC_TRANSMISSION, 1 );
		int difficulty = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_DIFFICULTY, 1 );
		int assist = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_STEER_ASSIST, 1 );
		
		int stability = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, 5 );
		int controller = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_CONTROLLER_LAYOUT, 0 );

		// The progress group, restored only when gameCompletion is true.
		int completedGame = SaveGame.GetInt( PlayerPrefsConstants.HAS_COMPLETED_GAME, 0 );
		int selectedCar = SaveGame.GetInt( PlayerPrefsConstants.SELECTED_CAR, 0 );
		int selectedColor = SaveGame.GetInt( PlayerPrefsConstants.SELECTED_COLOR, 0 );
		int selectedLivery = SaveGame.GetInt( PlayerPrefsConstants.SELECTED_LIVERY, 0 );

		// One unlock flag per world, five in all.
		int nightEventW1 = SaveGame.GetInt(PlayerPrefsConstants.WORLD_1_NIGHT_EVENT_UNLOCKED, 0);
		int nightEventW2 = SaveGame.GetInt(PlayerPrefsConstants.WORLD_2_NIGHT_EVENT_UNLOCKED, 0);
		int nightEventW3 = SaveGame.GetInt(PlayerPrefsConstants.WORLD_3_NIGHT_EVENT_UNLOCKED, 0);
		int nightEventW4 = SaveGame.GetInt(PlayerPrefsConstants.WORLD_4_NIGHT_EVENT_UNLOCKED, 0);
		int nightEventW5 = SaveGame.GetInt(PlayerPrefsConstants.WORLD_5_NIGHT_EVENT_UNLOCKED, 0);

		//delete it all
		SaveGame.DeleteSave();

		//restore settings
		if( gameCompletion )
		{
			// Values captured before the delete are written back unchanged, including defaults
			// read for keys that did not exist.
			SaveGame.SetInt( PlayerPrefsConstants.HAS_COMPLETED_GAME, completedGame );
			SaveGame.SetInt( PlayerPrefsConstants.SELECTED_CAR, selectedCar );
			SaveGame.SetInt( PlayerPrefsConstants.SELECTED_COLOR, selectedColor );
			SaveGame.SetInt( PlayerPrefsConstants.SELECTED_LIVERY, selectedLivery );
			
			SaveGame.SetInt(PlayerPrefsConstants.WORLD_1_NIGHT_EVENT_UNLOCKED, nightEventW1);
			SaveGame.SetInt(PlayerPrefsConstants.WORLD_2_NIGHT_EVENT_UNLOCKED, nightEventW2);
			SaveGame.SetInt(PlayerPrefsConstants.WORLD_3_NIGHT_EVENT_UNLOCKED, nightEventW3);
			SaveGame.SetInt(PlayerPrefsConstants.WORLD_4_NIGHT_EVENT_UNLOCKED, nightEventW4);
			SaveGame.SetInt(PlayerPrefsConstants.WORLD_5_NIGHT_EVENT_UNLOCKED, nightEventW5);
		}
		
		// The two groups share no keys, so the order of the two restore blocks does not matter.
		if( saveSettings )
		{
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_QUALITY_LEVEL, quality );
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_FULLSCREEN, fullscreen );
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_VSYNC, vsync );
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_WIDTH, resW );
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_HEIGHT, resH );
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_SPLASH_SCREEN, splash );
			
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_CAMERA_FOV, fov );
			
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, music );
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_EFFECTS_VOLUME, effects );
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_VIBRATION, vibration );
			
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_STEERING_SENSITIVITY, steering );
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_AUTOMATIC_TRANSMISSION, transmission );
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_DIFFICULTY, difficulty );
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_STEER_ASSIST, assist );
			
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, stability );
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_CONTROLLER_LAYOUT, controller ); 
		}
		
		// A single Save after all the writes persists the cleared store together with the restored
		// keys.
		SaveGame.Save();
		
		UIStateCache.Reset();
		
		//go back to menu
		AutoFade.LoadLevel( 40, 0.9f, 1.0f, Color.white );
	}
}
