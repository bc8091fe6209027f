using UnityEngine;

/// <summary>
/// Tutorial gate for the third drift tutorial leaderboard that, once it opens, also marks world 1
/// unlocked and saves.
/// </summary>
public class TutorialObstacleDriftEvent3 : TutorialObstacle
{
	public override void Start()
	{
		saveConstant = PlayerPrefsConstants.NEW_TUTORIAL_DRIFT_EVENT_3_ANIMATION_PLAYED;
		leaderboard = Leaderboard.Drift_Tutorial_3;
		base.Start();
	}

	protected override void UnlockThingsHere ()
	{
		SaveGame.SetInt(PlayerPrefsConstants.WORLD_1_IS_UNLOCKED, WorldUnlocker.UNLOCKED);
		SaveGame.Save();
	}
}
