/*
 * Music volume picker with eleven 10% steps. SettingsManager.GetMusicVolume turns the stored index
 * into a volume. Saving writes the index, lets SettingsManager enable or disable music, then sets
 * the first AudioSource under AudioSingleton to the new volume.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicVolumeOption: Option
{
	public override void Start()
	{
		index = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, 10 );
		
		stringList = new List<string>();
		valueList = new List<string>();
		delimeter = " - ";
		
		stringList.Add( "txt_music3" );
		valueList.Add( "0%" );
		
		stringList.Add( "txt_music3" );
		valueList.Add( "10%" );
		
		stringList.Add( "txt_music3" );
		valueList.Add( "20%" );
		
		stringList.Add( "txt_music3" );
		valueList.Add( "30%" );
		
		stringList.Add( "txt_music3" );
		valueList.Add( "40%" );
		
		stringList.Add( "txt_music3" );
		valueList.Add( "50%" );
		
		stringList.Add( "txt_music3" );
		valueList.Add( "60%" );
		
		stringList.Add( "txt_music3" );
		valueList.Add( "70%" );
		
		stringList.Add( "txt_music3" );
		valueList.Add( "80%" );
		
		stringList.Add( "txt_music3" );
		valueList.Add( "90%" );
		
		stringList.Add( "txt_music3" );
		valueList.Add( "100%" );
		
		optionListLength = stringList.Count - 1;
		
		base.Start();
	}
	
	public override void Save()
	{
		SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_MUSIC_VOLUME, index );
		AudioSingleton.instance.gameObject.GetComponent<SettingsManager>().UpdateSettings();
		
		// Index 5 gives 5 / 10 * 0.7 = 0.35.
		float musicVolume = SettingsManager.GetMusicVolume();
		AudioSource[] audioSources = AudioSingleton.instance.GetComponentsInChildren<AudioSource>();
			
		// Only the first AudioSource found gets the new volume; any others keep theirs.
		if( audioSources != null )
		{
			audioSources[0].volume = musicVolume;	
		}
	}
}
