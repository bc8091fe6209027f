using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GymkhanaPointsManager : PointsManager
{
	public GymkhanaPointsManager()
	{
        NEXT_MULTIPLIER_THRESHOLD = 3000;
    }

	public override void onGameOver()
	{
        Debug.Log("STATS SET");

        base.onGameOver();
	}

	public override bool CheckCorrectDirection()
	{
        // Driving in the wrong direction doesn't affect points in Gymkhana, so this always returns true.
		return true;
	}
}
