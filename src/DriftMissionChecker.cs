/*
 * Completes a drift mission at the moment the car enters the trigger while sliding sideways fast
 * enough. The check runs once per entry in OnTriggerEnter, using the player's rigidbody velocity
 * in the car's own frame. On success it records the unlock with the per-world mission manager and
 * starts the inherited fade, which ends by deactivating the zone. Missions that are already
 * unlocked are ignored.
 */
using UnityEngine;

public class DriftMissionChecker : MissionChecker
{
	public override void OnTriggerEnter(Collider other)
	{
		// The unlock check comes first, so a finished drift never reruns the velocity test.
		if (!isThisMissionUnlocked() && other.CompareTag("Car") && other.name != "ColliderWall")
		{
			// The velocity is read from the player object rather than from the entering collider,
			// then turned into the car's frame, where x is the sideways component.
			Vector3 localVelocity = WorldManager.playerManager.PlayerObject.transform.InverseTransformDirection(WorldManager.playerManager.PlayerObject.GetComponent<Rigidbody>().velocity);
			float absX = Mathf.Abs(localVelocity.x);

			// The slide has to be happening at the instant of entry: a sideways speed of 10
			// passes, while driving straight at 20 with only 2 sideways fails, and no later frames
			// are checked.
			if (absX > 8f)
			{
				Debug.Log("mission completed : " + MISSION_CONSTANT);
					UnlockingAction();
				StartCoroutine(FadeOutText());
			}
		}
	}

    /// <summary>
    /// Plays sound effect 10, then records MISSION_CONSTANT as a drift with the manager for
    /// WORLD_CONSTANT 1–5; any other value is only logged and nothing is recorded.
    /// </summary>
    public override void UnlockingAction()
    {
        AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_MISSION_COMPLETE);
        switch (WORLD_CONSTANT)
        {
            case 1:
                WorldManager.missionManager.world_1_MissionManager.UnlockDriftMission(MISSION_CONSTANT);
                break;
            case 2:
                WorldManager.missionManager.world_2_MissionManager.UnlockDriftMission(MISSION_CONSTANT);
                break;
            case 3:
                WorldManager.missionManager.world_3_MissionManager.UnlockDriftMission(MISSION_CONSTANT);
                break;
            case 4:
                WorldManager.missionManager.world_4_MissionManager.UnlockDriftMission(MISSION_CONSTANT);
                break;
            case 5:
                WorldManager.missionManager.world_5_MissionManager.UnlockDriftMission(MISSION_CONSTANT);
                break;
            default:
                Debug.Log("unknown WORLD_CONSTANT");
                break;
        }
    }

    /// <summary>
    /// Returns false for an unknown world, which leaves the zone able to trigger again.
    /// </summary>
    public override bool isThisMissionUnlocked ()
	{
        switch (WORLD_CONSTANT)
        {
            case 1:
                return WorldManager.missionManager.world_1_MissionManager.isDriftMissionUnlocked(MISSION_CONSTANT);
            case 2:
                return WorldManager.missionManager.world_2_MissionManager.isDriftMissionUnlocked(MISSION_CONSTANT);
            case 3:
                return WorldManager.missionManager.world_3_MissionManager.isDriftMissionUnlocked(MISSION_CONSTANT);
            case 4:
                return WorldManager.missionManager.world_4_MissionManager.isDriftMissionUnlocked(MISSION_CONSTANT);
            case 5:
                return WorldManager.missionManager.world_5_MissionManager.isDriftMissionUnlocked(MISSION_CONSTANT);
            default:
                Debug.Log("unknown WORLD_CONSTANT");
                return false;
        }
    }
}
