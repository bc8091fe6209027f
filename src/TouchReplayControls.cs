/*
 * Turns Rewired touch buttons into replay inputs that other code polls through static getters.
 * Each frame Update samples play/pause, change camera, back, hide and the show region. For each
 * one it records a one-frame flag when the control has just entered the Pressed state. The getters
 * read those flags from the instance stored in Start, and they return false or zero before then or
 * while the matching control is unassigned. Hide and show also toggle the show region's
 * visibility, while rewind and fast forward report held state instead of taps.
 */
using UnityEngine;
using Rewired.ComponentControls;

public class TouchReplayControls : MonoBehaviour {

	private static TouchReplayControls instance = null;

	public TouchButton playPause = null;
	/// <summary>
	/// Holds last frame's state; comparing it with the current one makes a held press count only
	/// once.
	/// </summary>
	private TouchInteractable.InteractionState playPausePrevState;
	private bool playPausePressed = false;

	public TouchButton changeCamera = null;
	private TouchInteractable.InteractionState changeCameraPrevState;
	private bool changeCameraPressed = false;
	
	public TouchButton back = null;

    private TouchInteractable.InteractionState backPrevState;
	private bool backPressed = false;

	public TouchButton hide = null;
	private TouchInteractable.InteractionState hidePrevState;
	private bool hidePressed = false;

	public TouchRegion show;
	private TouchInteractable.InteractionState showPrevState;
	private bool showPressed = false;

	public TouchButton fastForward = null;

    public TouchButton rewind = null;

	void Start() {
		// Set in Start, so the static getters report nothing until this object has started, and a
		// later instance would overwrite it.
		instance = this; // get the singleton instance
	}
	
	void Update() {
		UpdatePlayPause();
		UpdateChangeCamera();
		UpdateBack();
		UpdateHide();
		UpdateShow();
	}
	
	private void UpdatePlayPause() {
		if(playPause == null) return;
		// True only on the frame the button enters Pressed; if the button is held, the flag is
		// false on every later frame.
		if(playPause.interactionState == TouchInteractable.InteractionState.Pressed && playPausePrevState != TouchInteractable.InteractionState.Pressed) { // we just transitioned to the pressed state
			playPausePressed = true;
		} else {
			playPausePressed = false;
		}
		playPausePrevState = playPause.interactionState;
	}

	private void UpdateChangeCamera() {
		if(changeCamera == null) return;
		if(changeCamera.interactionState == TouchInteractable.InteractionState.Pressed && changeCameraPrevState != TouchInteractable.InteractionState.Pressed) { // we just transitioned to the pressed state
			changeCameraPressed = true;
		} else {
			changeCameraPressed = false;
		}
		changeCameraPrevState = changeCamera.interactionState;
	}

	private void UpdateBack() {
		if(back == null) return;
		if(back.interactionState == TouchInteractable.InteractionState.Pressed && backPrevState != TouchInteractable.InteractionState.Pressed) { // we just transitioned to the pressed state
			backPressed = true;
		} else {
			backPressed = false;
		}
		backPrevState = back.interactionState;
	}

	private void UpdateHide() {
		if(hide == null) return;
		if(hide.interactionState == TouchInteractable.InteractionState.Pressed && hidePrevState != TouchInteractable.InteractionState.Pressed) { // we just transitioned to the pressed state
			hidePressed = true;
			// Hiding the controls brings up the show region, and UpdateShow, which runs right
			// after this, watches it for the tap that hides it again.
			if(show != null) show.gameObject.SetActive(true);
		} else {
			hidePressed = false;
		}
		hidePrevState = hide.interactionState;
	}
	
	private void UpdateShow() {
		if(show == null) return;
		if(show.interactionState == TouchInteractable.InteractionState.Pressed
			&& showPrevState != TouchInteractable.InteractionState.Pressed) {
			showPressed = true;
			show.gameObject.SetActive(false);
		} else {
			showPressed = false;
		}
		showPrevState = show.interactionState;
	}

	public static bool getPlayPause() {
		if(instance == null || instance.playPause == null) return false;
		return instance.playPausePressed;
	}

	public static bool getChangeCamera() {
		if(instance == null || instance.changeCamera == null) return false;
		return instance.changeCameraPressed;
	}

	public static bool getBack() {
		if(instance == null || instance.back == null) return false;
		return instance.backPressed;
	}

	public static bool getHide() {
		if(instance == null || instance.hide == null) return false;
		// A tap on either hide or the show region counts as a hide toggle, but this returns false
		// whenever hide is unassigned, even if show is set.
		return (instance.hidePressed || instance.showPressed);
	}

	public static bool getRewind()
    {
        if (instance == null || instance.rewind == null) return false;
        if (instance.rewind.interactionState == TouchInteractable.InteractionState.Pressed)
            return true;
        else
            return false;
	}

	/// <summary>
	/// Returns 1 for every frame the button is held and 0 otherwise, so it reports held state
	/// rather than a one-frame tap.
	/// </summary>
	public static float getFastForward()
	{
        if (instance == null || instance.fastForward == null) return 0.0f;
        if (instance.fastForward.interactionState == TouchInteractable.InteractionState.Pressed)
            return 1.0f;
        else
            return 0.0f;
    }
}
