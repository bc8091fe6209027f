/*
 * Gives the inherited drift checker world 1 and its mission constant, then runs its Start.
 */
using UnityEngine;

public class World1_Drift_Mission_3 : DriftMissionChecker
{
    public override void Start()
    {
        WORLD_CONSTANT = 1;
        MISSION_CONSTANT = PlayerPrefsConstants.WORLD_1_MISSION_DRIFT_BETWEEN_LAMPS;

        // Must stay after both assignments so that the base Start uses these values.
        base.Start();
    }
}
