/*
 * Holds which direction-pad state is current in a static field shared by all users.
 */
using UnityEngine;

public class Dpad_States : MonoBehaviour {

	public static CURRENT_STATE currentState;

	// state enum
	public enum CURRENT_STATE{
		UP_PRESSED, DOWN_PRESSED, LEFT_PRESSED, RIGHT_PRESSED, NOTHING_PRESSED
	}
}
