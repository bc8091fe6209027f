/*
 * Sets world 1 and its mission constant before base Start runs, so the base logic sees both
 * values.
 */
using UnityEngine;

public class World1_Drift_Mission_1 : DriftMissionChecker
{
    public override void Start()
    {
        WORLD_CONSTANT = 1;
        MISSION_CONSTANT = PlayerPrefsConstants.WORLD_1_MISSION_DRIFT_BETWEEN_CONTAINERS;

        // The call comes last so that the base Start reads the assigned constants.
        base.Start();
    }
}
