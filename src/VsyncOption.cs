/*
 * Offers vsync off at index 0 or on at index 1, defaulting to off. Saving stores the index and
 * then asks the SettingsManager on the AudioSingleton object to apply it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class VsyncOption : Option {
	
	private const int OFF = 0;
	private const int ON = 1;
	
	// Use this for initialization
	public override void Start (){
		index = SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_VSYNC, OFF);
		
		// ON/OFF
		optionListLength = 1;
		
		stringList =  new List<string>();
		
		stringList.Add("vsync Off");
		stringList.Add("vsync On");        
		
		base.Start();
	}
	
	public override void Save () {
		SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_VSYNC, index);
		AudioSingleton.instance.gameObject.GetComponent<SettingsManager>().SetVsync();
	}
	
}
