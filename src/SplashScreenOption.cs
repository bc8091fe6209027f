/*
 * Two-state splash-screen toggle that stores 0 for off and 1 for on. The SettingsManager on
 * AudioSingleton then re-reads the value into its cached flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplashScreenOption : Option
{
	private const int OFF = 0;
	private const int ON = 1;
	
	public override void Start()
	{
		// The default ON selects index 1, the "on" label. Both labels are passed to Localization
		// as keys.
		index = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_SPLASH_SCREEN, ON );
		
		
		optionListLength = 1;
		
		stringList = new List<string>();
		
		stringList.Add( "splash screen - off" );
		stringList.Add( "splash screen - on" );
		
		base.Start();
	}
	public override void Save()
	{
		
		SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_SPLASH_SCREEN, index );
		AudioSingleton.instance.gameObject.GetComponent<SettingsManager>().UpdateSettings();
		
		Debug.Log(index);
		
	}
}
