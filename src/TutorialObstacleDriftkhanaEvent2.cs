using UnityEngine;

/// <summary>
/// Tutorial gate tied to the second driftkhana tutorial leaderboard and its save flag.
/// </summary>
public class TutorialObstacleDriftkhanaEvent2 : TutorialObstacle
{
	public override void Start()
	{
		saveConstant = PlayerPrefsConstants.NEW_TUTORIAL_DRIFTKHANA_EVENT_2_ANIMATION_PLAYED;
		leaderboard = Leaderboard.Driftkhana_Tutorial_2;
		base.Start();
	}
}
