/*
 * Tutorial gate tied to the first drift tutorial leaderboard and its save flag.
 */
using UnityEngine;

public class TutorialObstacleDriftEvent1 : TutorialObstacle
{
	public override void Start()
	{
		saveConstant = PlayerPrefsConstants.NEW_TUTORIAL_DRIFT_EVENT_1_ANIMATION_PLAYED;
		leaderboard = Leaderboard.Drift_Tutorial_1;
		base.Start();
	}
}
