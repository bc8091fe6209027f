/*
 * Offers a two-choice transmission setting, with manual at index 0 and automatic at index 1,
 * defaulting to automatic, and saves the chosen index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TransmissionOption : Option {
	
	private const int OFF = 0;
	private const int ON = 1;
	
	// Use this for initialization
	public override void Start (){
		index = SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_AUTOMATIC_TRANSMISSION, ON);
		
		// Manual/Auto
		optionListLength = 1;
		
		stringList =  new List<string>();
		
		// Here the labels are composed from localized strings, and no value list is filled.
		stringList.Add(Localization.getString("txt_transmission1") + " - " + Localization.getString("txt_manual"));
		stringList.Add(Localization.getString("txt_transmission1") + " - " + Localization.getString("txt_auto"));  
		
		base.Start();
	}
	
	public override void Save () {
        SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_AUTOMATIC_TRANSMISSION, index);
	}
	
}
