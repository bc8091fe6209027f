using UnityEngine;

public class GameHUD : MonoBehaviour {
	// unity objects
	public GUIText pointsText;
	public GUIText lapsAndTimeText;
	public GUITexture backgroundPoints;
	public GUITexture backgroundLapsAndTime;

	// for incrementing total points animation
	private int displayedValue;
	private int totalPointsLastUpdate;

	void Start()
	{
	}

	void Update()
	{
		switch (LevelTypeStates.currentState) {
			case LevelTypeStates.CURRENT_STATE.DRIFT:
				break;
			case LevelTypeStates.CURRENT_STATE.FREESTYLE:
				break;
			case LevelTypeStates.CURRENT_STATE.CHALLENGE:
				break;
		}

		// Outside RUNNING all four elements are hidden and the frame ends here; they show again on
		// the first running frame.
		if (GameStates.currentState != GameStates.CURRENT_STATE.RUNNING)
		{
			pointsText.enabled = false;
			lapsAndTimeText.enabled = false;
			backgroundPoints.enabled = false;
			backgroundLapsAndTime.enabled = false;
			return;
		}

		pointsText.enabled = true;
		lapsAndTimeText.enabled = true;
		backgroundPoints.enabled = true;
		backgroundLapsAndTime.enabled = true;
	}

	void UpdateTime(){
	}

	void UpdateLaps(){
	}
	
	// each time it gets called, this function will increment displayed total points until it matches with
	// the actual total points amount
	void incrementTotalPointsAnimation(){
		// if same number, just say this total points update is equal to it so it doesn't have to
		// keep trying to converge towards it

		int lastDisplayedValue = displayedValue;
		// Closes 7% of the remaining gap per call, rounded; from 0 toward 1000 it shows 70, then
		// 135.
		displayedValue = Mathf.RoundToInt(Mathf.Lerp(displayedValue, (int)GameEntryPoint.levelManager.pointsManager.totalPoints, 0.07f));

		// When the target is unchanged and rounding has stopped moving the value, snap to the
		// target so it never stalls just short.
		if (totalPointsLastUpdate == (int)GameEntryPoint.levelManager.pointsManager.totalPoints && lastDisplayedValue == displayedValue){
			displayedValue = totalPointsLastUpdate;
		}
		else if (totalPointsLastUpdate == (int)GameEntryPoint.levelManager.pointsManager.totalPoints){
		}
		totalPointsLastUpdate = (int)GameEntryPoint.levelManager.pointsManager.totalPoints;
	}
	
	void fadeOut(ref AudioSource currentSound){
	}
}
