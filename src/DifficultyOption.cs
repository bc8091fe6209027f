/*
 * Difficulty picker with three entries, each shown as the same label key plus a localized level.
 * Changing it also rewrites the stability-assist setting and restarts the linked
 * StabilityAssistOption so that its display follows.
 */
using UnityEngine;
using System.Collections.Generic;

public class DifficultyOption: Option
{
	public StabilityAssistOption stabilityAssistOption;
	
	public override void Start()
	{
		// The default 1 selects the middle entry.
		index = SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_DIFFICULTY, 1);
		
		stringList = new List<string>();
		valueList = new List<string>();
		delimeter = " - ";
		
		stringList.Add("txt_difficulty1");
		valueList.Add("txt_easy");
		
		stringList.Add("txt_difficulty1");
		valueList.Add("txt_medium");
		
		stringList.Add("txt_difficulty1");
		valueList.Add("txt_hard");
		
		optionListLength = stringList.Count - 1;
		
		base.Start();
	}
	
	public override void Save()
	{
		SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_DIFFICULTY, index );
		SetStabilityAssistFromDifficulty();
		// The field is used without a null check, so it needs a reference assigned. Start re-reads
		// the stored stability value and redraws that option.
		stabilityAssistOption.Start();
	}
	
	private void SetStabilityAssistFromDifficulty()
	{
		// These are indexes into StabilityAssistOption's 0%–100% list: index 0 stores 10 (100%),
		// index 1 stores 5 (50%) and index 2 stores 0 (0%).
		switch( index )
		{
		case 0:
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, 10 );
			break;
		case 1:
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, 5 );
			break;
		case 2:
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, 0 );
			break;
		default:
			break;
		}
	}
}
