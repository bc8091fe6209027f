/*
 * Stability assist picker with eleven 10% steps, stored as the index 0..10. DifficultyOption also
 * writes this key and then calls Start again, which re-reads the value and rebuilds the lists
 * before redrawing.
 */
using UnityEngine;
using System.Collections.Generic;

public class StabilityAssistOption: Option 
{
	public override void Start()
	{
		// The default 5 is 50%, the same value medium difficulty writes.
		index = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, 5 );
		
		stringList = new List<string>();
		valueList = new List<string>();
		delimeter = " - ";
		
		stringList.Add("txt_stability");
		valueList.Add("0%");
		
		stringList.Add("txt_stability");
		valueList.Add("10%");
		
		stringList.Add("txt_stability");
		valueList.Add("20%");
		
		stringList.Add("txt_stability");
		valueList.Add("30%");
		
		stringList.Add("txt_stability");
		valueList.Add("40%");
		
		stringList.Add("txt_stability");
		valueList.Add("50%");
		
		stringList.Add("txt_stability");
		valueList.Add("60%");
		
		stringList.Add("txt_stability");
		valueList.Add("70%");
		
		stringList.Add("txt_stability");
		valueList.Add("80%");
		
		stringList.Add("txt_stability");
		valueList.Add("90%");
		
		stringList.Add("txt_stability");
		valueList.Add("100%");
		
		// The last index is 10, so DifficultyOption's values 10, 5 and 0 all fall within range.
		optionListLength = stringList.Count - 1;
		
		base.Start();
	}
	
	public override void Save()
	{
		SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, index );
	}
}
