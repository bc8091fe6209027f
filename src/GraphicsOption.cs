/*
 * Quality picker over three levels. The index is stored and then mapped through
 * QualitySettingValues to a Unity quality level.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraphicsOption : Option
{
    /// <summary>
    /// Maps an index to a quality level and is also read by SettingsManager. With 0, 1 and 2, each
    /// index maps to itself.
    /// </summary>
    static public int[] QualitySettingValues = new int[] { 0, 1, 2 };

    public override void Start()
	{
		index = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_QUALITY_LEVEL, NoodleDefaultQualitySetting.getDefaultQualitySetting() );
		
		stringList = new List<string>();

        stringList.Add("txt_Low");
        stringList.Add("txt_Medium");
		stringList.Add( "txt_High" );
		
		optionListLength = stringList.Count - 1;
		
		base.Start();
	}
	
	public override void Save()
	{
        SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_QUALITY_LEVEL, index);

        // This reads back the value just stored, so the level applied is
        // QualitySettingValues[index]. The true argument also applies costly changes.
        QualitySettings.SetQualityLevel(QualitySettingValues[SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_QUALITY_LEVEL, NoodleDefaultQualitySetting.getDefaultQualitySetting())], true);

		// Reapplies vsync, the splash flag and the music on/off state from the stored settings.
		AudioSingleton.instance.gameObject.GetComponent<SettingsManager>().UpdateSettings();
	}
}
