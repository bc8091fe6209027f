/*
 * Tracks whether the player is using touch or a physical controller in a static scheme that
 * ControlSchemeSelector also reads, and tells that selector to switch. It starts in Touch. Any
 * button on player 0's first joystick switches to Controller, and any screen touch switches back.
 */
using UnityEngine;

using Rewired;

public class TouchControlToggler : MonoBehaviour {

	public enum ControlScheme{Touch, Controller};
	
	public static ControlScheme scheme = ControlScheme.Touch;

	public TouchControlToggler() {

	}

	void Start() {
		SetControlScheme();
	}

	void Update () {
		if(scheme == ControlScheme.Touch) {
			if (ReInput.players.GetPlayer(0).controllers.joystickCount>0){
				var controller = ReInput.players.GetPlayer(0).controllers.Joysticks[0];
			    if (controller.GetAnyButtonDown()){
					scheme = ControlScheme.Controller;

			        SetControlScheme ();
			    }
			}
		} else if(scheme == ControlScheme.Controller) {
			if(Input.touches.Length > 0) { //touch
				scheme = ControlScheme.Touch;

				SetControlScheme();
			}
		}
	}
	
	void SetControlScheme() {
		if(scheme == ControlScheme.Controller)
			ControlSchemeSelector.i.setJoystickControls();
		else 
			ControlSchemeSelector.i.setTouchControls();
	}
}
