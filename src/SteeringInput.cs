/*
 * Feeds a joystick vector into custom controller 0's Stick X and Stick Y axes, which
 * ControlSchemeSelector resets to zero.
 */
using UnityEngine;

using Rewired;

public class SteeringInput : MonoBehaviour {

	public SteeringInput() {
		
	}
	
	void Start() {
	
	}
	
	void Update() {
	
	}
	
	public void onChanged(Vector2 joystick) {
		ReInput.controllers.GetCustomController(0).SetAxisValue("Stick X",joystick.x);
		ReInput.controllers.GetCustomController(0).SetAxisValue("Stick Y",joystick.y);
	}
}
