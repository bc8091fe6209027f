/*
 * Shows or hides groups of on-screen control objects. Awake registers the static instance and
 * activates the group that matches the saved control-scheme setting. The show, hide,
 * setTouchControls and setJoystickControls methods all go through handleControls. That method
 * re-activates the saved group only while TouchControlToggler's shared scheme is Touch and the
 * controls are not hidden; otherwise it deactivates all four groups. Start then resizes the
 * control buttons according to the screen's physical size.
 */
using UnityEngine;
using System.Collections.Generic;

using Rewired;

public class ControlSchemeSelector : MonoBehaviour {

	/// <summary>
	/// Set in each Awake, so it points at the latest instance; TouchControlToggler reaches this
	/// component through it.
	/// </summary>
	public static ControlSchemeSelector i;

	public List<GameObject> joystick;
	public List<GameObject> accelerometer;
	public List<GameObject> accelerometer2;
	public List<GameObject> buttons;

	public List<GameObject> controlButtons;
	public List<GameObject> startButtons;

	public bool hidden = false;
	
	bool usingController = false;
	
	void Start() {
		handleDifferentScreens();
	}
	
	void Awake() {
		i = this;
		selectControls();
	}
	
	void selectControls() {
		// Zeroes the custom controller's stick axes so that a steering value left over from
		// earlier input does not carry into the group being shown.
		ReInput.controllers.GetCustomController(0).SetAxisValue("Stick X",0);
		ReInput.controllers.GetCustomController(0).SetAxisValue("Stick Y",0);
		// A saved 0 or any unmatched value shows the buttons group, 1 the joystick group, 2
		// accelerometer2 and 3 accelerometer; only the chosen group is enabled here, and the
		// others keep their current state.
		switch(SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_CONTROL_SCHEME,0)) {
			case 1:
				enableList(joystick);
				break;
			case 2:
				enableList(accelerometer2);
				break;
			case 3:
				enableList(accelerometer);
				break;
			default:
				enableList(buttons);
				break;
		}
	}
	
	void handleControls() {
		if(TouchControlToggler.scheme == TouchControlToggler.ControlScheme.Touch && !hidden)
			selectControls();
		else {
			disableList(accelerometer);
			disableList(accelerometer2);
			disableList(buttons);
			disableList(joystick);
		}
	}
	
	void enableList(List<GameObject> list) {
		foreach(GameObject go in list) {
			go.SetActive(true);
		}
	}
	
	void disableList(List<GameObject> list) {
		foreach(GameObject go in list) {
			go.SetActive(false);
		}	
	}
	
	public void hide() {
		hidden = true;
		handleControls();
	}
	
	public void show() {
		hidden = false;
		handleControls();
	}
	
	public void setTouchControls() {
		usingController = false;
		handleControls();
	}
	
	public void setJoystickControls() {
		usingController = true;
		handleControls();
	}

	public static float DeviceDiagonalSizeInInches ()
	{
		// Diagonal in inches is sqrt(width² + height²) / dpi; for example, 2048x1536 at 264 dpi
		// gives about 7.76 by 5.82, so roughly 9.7 inches.
		float screenWidth = Screen.width / Screen.dpi;
		float screenHeight = Screen.height / Screen.dpi;
		float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

		return diagonalInches;
	}
	
	public void handleDifferentScreens() {
		// A device that does not know its density reports 0 dpi, so its size is unknown.
		bool noResize = Screen.dpi == 0;
		
		if(!noResize) {
			// Over 12 inches, buttons move up 40 units and shrink to 0.6; over 9 inches (such as
			// the 9.7 example) they move up 40 units and shrink to 0.8; under 5 inches they only
			// grow to 1.5; from 5 to 9 inches nothing changes.
			if (DeviceDiagonalSizeInInches() > 12) {
				float scale = 0.6f;

				foreach (GameObject go in controlButtons) {
					// The offset is added to the current position, so each call to this public
					// method moves the buttons up another 40 units.
					go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 40, go.transform.localPosition.z);
					go.transform.localScale = new Vector3(scale,scale,scale);
				}
			} else if (DeviceDiagonalSizeInInches() > 9) {
				float scale = 0.8f;

				foreach (GameObject go in controlButtons) {
					go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 40, go.transform.localPosition.z);
					go.transform.localScale = new Vector3(scale,scale,scale);
				}
			} else if (DeviceDiagonalSizeInInches() < 5) {
				foreach (GameObject go in controlButtons) {
					float scale = 1.5f;
					go.transform.localScale = new Vector3(scale,scale,scale);
				}
			}
		}
	}
}
