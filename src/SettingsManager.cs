/*
 * Applies stored settings to the engine and to the music component on the same object. OnEnable
 * sets the quality level, caches the splash flag and runs UpdateSettings. UpdateSettings sets
 * vsync, re-reads the splash flag and turns music on or off depending on whether the stored music
 * volume is nonzero. Static helpers apply the stored resolution and fullscreen flag and convert
 * stored volume steps to floats.
 */
using UnityEngine;
using Rewired;

public class SettingsManager : MonoBehaviour
{
	private const int OFF = 0;
	private const int ON = 1;

	private MusicAudioManager MusicObject;

	private bool isSplashScreenOn;

	private void OnEnable()
	{
		print( "SettingsManager Initializing..." );

        // The stored index goes through GraphicsOption.QualitySettingValues, the same mapping
        // GraphicsOption.Save uses.
        QualitySettings.SetQualityLevel(GraphicsOption.QualitySettingValues[SaveGame.GetInt(
                               PlayerPrefsConstants.GAME_SETTINGS_QUALITY_LEVEL,
                               NoodleDefaultQualitySetting.getDefaultQualitySetting())], true);

		isSplashScreenOn = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_SPLASH_SCREEN, ON) == ON ? true : false;
		
		UpdateSettings();
		
		print( "SettingsManager Initializing - Success" );
		
	}
	
	public void UpdateSettings()
	{
		SetVsync();
		
		isSplashScreenOn = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_SPLASH_SCREEN, ON) == ON ? true : false;
		
		// Only a stored volume of exactly 0 counts as music off; any other step keeps music
		// enabled.
		bool music = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, 10 ) != 0 ? true : false;
		MusicObject = transform.GetComponent<MusicAudioManager>();
		
		GameObject songDisplayerObject = transform.Find( "SongDisplayer" ).gameObject;
		
		// The SongDisplayer lookup above runs even when there is no MusicAudioManager, so that
		// child is needed either way.
		if( MusicObject != null )
		{

			if( MusicObject.enabled != music )
			{
				MusicObject.enabled = music;
			}

			if( music == false )
			{
				// Turning music off also stops whatever is playing, not just the component.
				MusicObject.KillAllMusic();
			}
			
			songDisplayerObject.SetActive( music );
		}
	}
	
	public static void SetFullscreen()
	{
		int width = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_WIDTH, 0 );
		int height = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_HEIGHT, 0 );
		// A 0 in either dimension, which is both the default and the auto choice, selects the last
		// entry of Screen.resolutions, the largest in Unity's ascending order.
		if( width == 0 || height == 0 )
		{
			Resolution largest = Screen.resolutions[Screen.resolutions.Length - 1];
			width = largest.width;
			height = largest.height;
		}
		Screen.SetResolution( width, height, SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_FULLSCREEN, ON ) == ON );
	}
	
	public void SetVsync()
	{
		QualitySettings.vSyncCount = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_VSYNC, OFF ) == ON ? 1 : 0;
	}
	
	public static float GetMusicVolume()
	{		
		// Step 10 gives 10 / 10 * 0.7 = 0.7 and step 5 gives 0.35, so music tops out at 70% of
		// full volume.
		return SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, 10 ) / 10f * 0.7f;
	}
	
	public static float GetEffectsVolume()
	{
		// Unscaled, so step 10 gives 1.0 and step 3 gives 0.3.
		return SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_EFFECTS_VOLUME, 10 ) / 10f;
	}

	public bool isSplashScreenEnabled()
	{
		return isSplashScreenOn;
	}
}
