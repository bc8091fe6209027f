using UnityEngine;

/// <summary>
/// Tutorial gate tied to the second drift tutorial leaderboard and its save flag.
/// </summary>
public class TutorialObstacleDriftEvent2 : TutorialObstacle
{
	public override void Start()
	{
		saveConstant = PlayerPrefsConstants.NEW_TUTORIAL_DRIFT_EVENT_2_ANIMATION_PLAYED;
		leaderboard = Leaderboard.Drift_Tutorial_2;
		base.Start();
	}
}
