/*
 * A settings option offering three control-scheme entries; its index starts from the saved
 * control-scheme setting (default 0), and Save writes that index back under the same key.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControlSchemeOption : Option {
    
	public ControlSchemeOption() : base() {
		
	}

	public override void Start() {
		index = SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_CONTROL_SCHEME, 0);
		stringList = new List<string>();
		stringList.Add("txt_Left/Right");
		stringList.Add("txt_Touch");
		stringList.Add("txt_Tilt");
		// Holds the last valid index, 2 for three entries, not the count.
		optionListLength = stringList.Count - 1;
		base.Start();
	}

	public override void Save() {
		SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_CONTROL_SCHEME, index);
	}
	
}
