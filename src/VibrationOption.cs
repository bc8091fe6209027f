/*
 * Builds eleven vibration strength choices from 0% to 100%, where the index times ten is the
 * percentage. On save it stores the index and plays a test rumble at that strength.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class VibrationOption : Option {
	
	// Use this for initialization
	public override void Start (){
		// The default index of 10 selects 100%.
		index = SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_VIBRATION, 10);
		
		// 10% integer increments
		stringList = new List<string>();
		valueList = new List<string>();
        delimeter = " - ";
		
		stringList.Add("txt_vibration1");
		valueList.Add("0%");

		stringList.Add("txt_vibration1");
		valueList.Add("10%");

		stringList.Add("txt_vibration1");
		valueList.Add("20%");

		stringList.Add("txt_vibration1");
		valueList.Add("30%");

		stringList.Add("txt_vibration1");
		valueList.Add("40%");

		stringList.Add("txt_vibration1");
		valueList.Add("50%");

		stringList.Add("txt_vibration1");
		valueList.Add("60%");

		stringList.Add("txt_vibration1");
		valueList.Add("70%");

		stringList.Add("txt_vibration1");
		valueList.Add("80%");

		stringList.Add("txt_vibration1");
		valueList.Add("90%");

		stringList.Add("txt_vibration1");
		valueList.Add("100%");
		
		optionListLength = stringList.Count-1;

		base.Start();
	}
	
	public override void Save () {
		SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_VIBRATION, index);
		// Init runs before the test pulse, and the index is divided by ten to get the strength, so
		// index 7 passes 0.7 as the second argument.
		VibrationSingleton.instance.Init();
		VibrationSingleton.instance.VibrateLeftMotor(0.5f,(float)index/10.0f);
	}
	
}
