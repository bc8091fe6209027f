/*
 * Sets world 1 and its jump mission constant, then calls the base Start.
 */
using UnityEngine;

public class World1_Jump_Mission_1 : JumpMissionChecker
{
    public override void Start()
    {
        WORLD_CONSTANT = 1;
        MISSION_CONSTANT = PlayerPrefsConstants.WORLD_1_MISSION_JUMP_1;

        // Placed after the assignments so that the base Start reads these values.
        base.Start();
    }
}
