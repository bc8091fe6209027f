using UnityEngine;

/// <summary>
/// Tutorial gate tied to the first driftkhana tutorial leaderboard and its save flag.
/// </summary>
public class TutorialObstacleDriftkhanaEvent1 : TutorialObstacle
{
	public override void Start()
	{
		saveConstant = PlayerPrefsConstants.NEW_TUTORIAL_DRIFTKHANA_EVENT_1_ANIMATION_PLAYED;
		leaderboard = Leaderboard.Driftkhana_Tutorial_1;
		base.Start();
	}
}
