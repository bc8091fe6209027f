/*
 * Assigns world 1 and its jump mission constant before the inherited Start runs.
 */
using UnityEngine;

public class World1_Jump_Mission_2 : JumpMissionChecker
{
    public override void Start()
    {
        WORLD_CONSTANT = 1;
        MISSION_CONSTANT = PlayerPrefsConstants.WORLD_1_MISSION_JUMP_2;

        // Must follow both assignments or the base Start would not see them.
        base.Start();
    }
}
