/*
 * Drift-mode points manager: awards drift points only while the scene's DirectionChecker reports
 * the correct direction, with a 2000-point multiplier step.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DriftPointsManager : PointsManager
{
	private DirectionChecker directionChecker;

	public DriftPointsManager()
	{
		directionChecker = GameObject.Find("Waypoints").GetComponent<DirectionChecker>();
        NEXT_MULTIPLIER_THRESHOLD = 2000;
    }

	public override bool CheckCorrectDirection()
	{
		return directionChecker.isPlayerTravellingInCorrectDirection();
	}
}
