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

        QualitySettings.SetQualityLevel(GraphicsOption.QualitySettingValues[SaveGame.GetInt(
                               PlayerPrefsConstants.GAME_SETTINGS_QUALITY_LEVEL,
                               NoodleDefaultQualitySetting.getDefaultQualitySetting())], true);

		isSplashScreenOn = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_SPLASH_SCREEN, 1) == 1 ? true : false;
		
		UpdateSettings();
		
		print( "SettingsManager Initializing - Success" );
		
	}
	
	public void UpdateSettings()
	{
		SetVsync();
		
		isSplashScreenOn = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_SPLASH_SCREEN, 1) == 1 ? true : false;
		
		bool music = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, 10 ) != 0 ? true : false;
		MusicObject = transform.GetComponent<MusicAudioManager>();
		
		GameObject songDisplayerObject = transform.Find( "SongDisplayer" ).gameObject;
		
		if( MusicObject != null )
		{

			if( MusicObject.enabled != music )
			{
				MusicObject.enabled = music;
			}

			if( music == false )
			{
				MusicObject.KillAllMusic();
			}
			
			songDisplayerObject.SetActive( music );
		}
	}
	
	public static void SetFullscreen()
	{
	}
	
	public void SetVsync()
	{
	}
	
	public static float GetMusicVolume()
	{		
		return SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, 10 ) / 10f * 0.7f;
	}
	
	public static float GetEffectsVolume()
	{
		return SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_EFFECTS_VOLUME, 10 ) / 10f;
	}

	public bool isSplashScreenEnabled()
	{
		return false;
	}
}
