/*
 * Resolution picker built from the screen's reported modes plus a final auto entry. Start matches
 * the saved width and height against those modes. Save stores the chosen mode's size, or 0 by 0
 * for auto, and reapplies it through SettingsManager.SetFullscreen.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResolutionOption : Option
{
	Resolution[] resolutions;
	
	public override void Start()
	{
		int width = SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_WIDTH, 0);
		int height = SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_HEIGHT, 0);
		
		// -1 means no mode has matched yet.
		index = -1;
		
		stringList = new List<string>();
		
		resolutions = Screen.resolutions;
		int count = 0;
		foreach( Resolution res in resolutions ) 
		{
			stringList.Add("resolution - " + res.width + " x " + res.height );
			
			if( res.width == width && res.height == height )
			{
				// Later matches overwrite earlier ones, so a size listed more than once, such as
				// at different refresh rates, selects its last entry.
				index = count;
			}
			count++;
		}
		
		stringList.Add("resolution - auto");
		
		if( index == -1 )
		{
			// With no match, including the 0/0 default, the auto entry is chosen. It sits at
			// resolutions.Length; for example, 12 modes put auto at index 12.
			index = resolutions.Length;
		}
		
		optionListLength = stringList.Count - 1;
		
		base.Start();
	}
	
	public override void Save()
	{
		// The auto index is one past the end of the modes array, so it is checked before the array
		// is indexed.
		if( index == resolutions.Length )
		{
			SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_WIDTH, 0);
			SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_HEIGHT, 0);
		}
		else
		{
			Resolution res = resolutions[index];
			SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_WIDTH, res.width );
			SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_RESOLUTION_HEIGHT, res.height );
		}
		
		SettingsManager.SetFullscreen();
	}
}
