/*
 * Completes a jump mission as soon as the car reaches the trigger volume, with no speed or angle
 * test. On that entry it records the unlock with the world's mission manager, then fades out and
 * deactivates the zone. Missions that are already unlocked are ignored.
 */
using UnityEngine;

public class JumpMissionChecker : MissionChecker {

	public override void OnTriggerEnter(Collider other)
	{
        // Reaching the trigger is the whole condition; the ColliderWall child of the car is
        // excluded, and the unlock check stops it from being recorded twice.
        if (!isThisMissionUnlocked () && other.CompareTag("Car") && other.name != "ColliderWall") {
			UnlockingAction ();
			// FadeOutText ends by deactivating this object, so the trigger cannot fire again in
			// this session.
			StartCoroutine(FadeOutText());
		}
	}

    /// <summary>
    /// Plays sound effect 10 and records MISSION_CONSTANT as a jump with the manager chosen by
    /// WORLD_CONSTANT; worlds outside 1–5 are only logged.
    /// </summary>
    public override void UnlockingAction()
    {
            AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_MISSION_COMPLETE);
            switch (WORLD_CONSTANT)
            {
                case 1:
                    WorldManager.missionManager.world_1_MissionManager.UnlockJumpMission(MISSION_CONSTANT);
                    break;
                case 2:
                    WorldManager.missionManager.world_2_MissionManager.UnlockJumpMission(MISSION_CONSTANT);
                    break;
                case 3:
                    WorldManager.missionManager.world_3_MissionManager.UnlockJumpMission(MISSION_CONSTANT);
                    break;
                case 4:
                    WorldManager.missionManager.world_4_MissionManager.UnlockJumpMission(MISSION_CONSTANT);
                    break;
                case 5:
                    WorldManager.missionManager.world_5_MissionManager.UnlockJumpMission(MISSION_CONSTANT);
                    break;
                default:
                    Debug.Log("unknown WORLD_CONSTANT");
                    break;
            }
    }

    /// <summary>
    /// Asks the same world's manager whether this jump is done; an unknown world returns false.
    /// </summary>
    public override bool isThisMissionUnlocked()
    {
        switch (WORLD_CONSTANT)
        {
            case 1:
                return WorldManager.missionManager.world_1_MissionManager.isJumpMissionUnlocked(MISSION_CONSTANT);
            case 2:
                return WorldManager.missionManager.world_2_MissionManager.isJumpMissionUnlocked(MISSION_CONSTANT);
            case 3:
                return WorldManager.missionManager.world_3_MissionManager.isJumpMissionUnlocked(MISSION_CONSTANT);
            case 4:
                return WorldManager.missionManager.world_4_MissionManager.isJumpMissionUnlocked(MISSION_CONSTANT);
            case 5:
                return WorldManager.missionManager.world_5_MissionManager.isJumpMissionUnlocked(MISSION_CONSTANT);
            default:
                Debug.Log("unknown WORLD_CONSTANT");
                return false;
        }
    }
}
