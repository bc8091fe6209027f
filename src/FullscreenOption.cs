/*
 * Two-state fullscreen toggle. The index is stored directly as 0 (off) or 1 (on) and applied
 * through SettingsManager.SetFullscreen, which also re-reads the saved resolution.
 */
using UnityEngine;
using System.Collections.Generic;

public class FullscreenOption : Option
{
	private const int OFF = 0;
	private const int ON = 1;
	
	public override void Start()
	{
		index = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_FULLSCREEN, ON );
		
		// Two entries give a last index of 1.
		optionListLength = 1;
		
		stringList = new List<string>();
		
		stringList.Add( "Fullscreen Off" );
		stringList.Add( "Fullscreen On" );
		
		base.Start();
	}
	
	public override void Save()
	{
		SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_FULLSCREEN, index );
		SettingsManager.SetFullscreen();
	}
}
