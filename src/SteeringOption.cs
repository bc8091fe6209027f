/*
 * Builds ten steering sensitivity choices from 10% to 100%, each paired with the same text key,
 * and persists the chosen index through SaveGame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class SteeringOption : Option {

	// Use this for initialization
	public override void Start (){
		// The stored value is an index into the lists, not a percentage, so the default of 4
		// selects 50%.
		index = SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_STEERING_SENSITIVITY, 4);
		
		// 10% integer increments
		stringList = new List<string>();
		valueList = new List<string>();
        delimeter = " - ";
		
		stringList.Add("txt_steering2");
		valueList.Add("10%");

		stringList.Add("txt_steering2");
		valueList.Add("20%");

		stringList.Add("txt_steering2");
		valueList.Add("30%");

		stringList.Add("txt_steering2");
		valueList.Add("40%");

		stringList.Add("txt_steering2");
		valueList.Add("50%");

		stringList.Add("txt_steering2");
		valueList.Add("60%");

		stringList.Add("txt_steering2");
		valueList.Add("70%");

		stringList.Add("txt_steering2");
		valueList.Add("80%");

		stringList.Add("txt_steering2");
		valueList.Add("90%");

		stringList.Add("txt_steering2");
		valueList.Add("100%");
		
		// optionListLength holds the highest valid index, which is 9, not the count.
		optionListLength = stringList.Count-1;

		base.Start();
	}
	
	public override void Save () {
		SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_STEERING_SENSITIVITY, index);
	}
	
}
