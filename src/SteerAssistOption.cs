/*
 * Two-state steering-assist toggle, shown as one label key plus a localized off or on value and
 * stored directly as 0 or 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class SteerAssistOption : Option
{
	private const int OFF = 0;
	private const int ON = 1;
	
	public override void Start()
	{
		// The default ON (1) selects the "on" entry.
		index = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_STEER_ASSIST, ON );
		
		// Set by hand rather than from the list count, so it must stay 1 to match the two entries.
		optionListLength = 1;
		
		stringList = new List<string>();
		valueList = new List<string>();
		delimeter = " - ";
		
		stringList.Add( "txt_steer1" ); 
		valueList.Add( "txt_off" );

		stringList.Add( "txt_steer1" );
		valueList.Add( "txt_on1" );
		
		base.Start();
	}
	
	public override void Save()
	{
		SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_STEER_ASSIST, index );
	}
}
