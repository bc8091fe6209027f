/*
 * Sets world 1 and its mission constant first, then calls the base Start.
 */
using UnityEngine;

public class World1_Drift_Mission_4 : DriftMissionChecker
{
    public override void Start()
    {
        WORLD_CONSTANT = 1;
        MISSION_CONSTANT = PlayerPrefsConstants.WORLD_1_MISSION_DRIFT_UNDER_DIGGER;

        // The base Start runs only after both inherited fields hold this mission's values.
        base.Start();
    }
}
