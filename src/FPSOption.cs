/*
 * A settings option with two target frame rates, 30 and 60. The stored index defaults to 1 (the 60
 * entry), and Save writes the index rather than the rate itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPSOption : Option {
    
	public FPSOption() : base() {
		
	}

	public override void Start() {
		index = SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_TARGET_FPS, 1);
		stringList = new List<string>();
		valueList = new List<string>();
		stringList.Add("30 ");
		valueList.Add("txt_FPS");
		
		stringList.Add("60 ");
		valueList.Add("txt_FPS");
		optionListLength = stringList.Count - 1;
		base.Start();
	}

	public override void Save() {
		SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_TARGET_FPS, index);
	}
	
}
