/*
 * Reads the saved quality level, defaulting to 2, when the object starts and only prints its name;
 * any value outside 0 to 3 prints an unknown message.
 */
using UnityEngine;

public class MenuCameraQualitySettings : MonoBehaviour {
	
	private void Start () {
		LoadSettings();
	}

	public void LoadSettings() {
		switch(SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_QUALITY_LEVEL, 2))
		{
			case 0:
				print ("ultra low settings");
				break;
			case 1:
				print ("low settings");
				break;
			case 2:
				print ("med settings");
				break;
			case 3:
				print ("high settings");
				break;
			default:
				print ("unknown quality setting");
				break;
		}
	}
}
