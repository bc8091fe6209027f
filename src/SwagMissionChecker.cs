/*
 * Handles a one-off collectible pickup rather than a driving trick. Start hides the pickup when
 * its saved index flag is not 1. Touching it with the car plays sound and vibration, records the
 * pickup with the world's mission manager, saves the game, spawns sparks and deactivates the
 * object. base.Start is not called, so the inherited texts and fades are never set up here.
 */
using UnityEngine;

public class SwagMissionChecker : MissionChecker
{
	/// <summary>
	/// The SaveGame key that decides whether this particular pickup is still shown.
	/// </summary>
	protected string SWAG_INDEX_CONSTANT;

    public override void Start()
    {
        // Returning without calling base.Start skips the parent-hierarchy scans and the unlocked
        // check that other zones run.
        if (!isCurrentSwagVisible())
        {
            transform.gameObject.SetActive(false);
            return;
        }
    }

	public override void OnTriggerEnter(Collider other)
	{
        // The trigger does not consult isThisMissionUnlocked; a pickup is collected whenever it is
        // visible and the car touches it.
        if (other.CompareTag("Car") && other.name != "ColliderWall")
        {
			Debug.Log("hit swag mission");
            UnlockingAction();
			Instantiate(Resources.Load("Prefabs/Particles/SwagSparks"), transform.position, Quaternion.identity);
            // Deactivating right after recording means one touch counts once.
            gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// The swag-found sound and a vibration run first, even when the world number is unknown and
	/// nothing gets recorded.
	/// </summary>
	public override void UnlockingAction()
	{
		AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_MISSION_SWAG_FOUND);
		VibrationSingleton.instance.VibrateRightMotor(0.15f, 2.0f);

        WorldMissionManager manager = null;
        switch (WORLD_CONSTANT)
        {
            case 1:
                manager = WorldManager.missionManager.world_1_MissionManager; 
                break;
            case 2:
                manager = WorldManager.missionManager.world_2_MissionManager;
                break;
            case 3:
                manager = WorldManager.missionManager.world_3_MissionManager;
                break;
            case 4:
                manager = WorldManager.missionManager.world_4_MissionManager;
                break;
            case 5:
                manager = WorldManager.missionManager.world_5_MissionManager;
                break;
            default:
                Debug.Log("unknown WORLD_CONSTANT");
                break;
        }

        if (manager != null)
        {
            // The order here increments the mission's pickup count, updates this pickup's index
            // entry, saves the swag missions, then calls SaveGame.Save.
            manager.IncrementSwagMission(MISSION_CONSTANT);
            manager.UnlockSwagIndexMission(SWAG_INDEX_CONSTANT);
            manager.SaveSwagMissions();
            SaveGame.Save();
        }
    }

    private bool isCurrentSwagVisible()
    {
        // A missing key defaults to 1, so a pickup is visible until some other value is stored
        // under its index key.
        if (SaveGame.GetInt(SWAG_INDEX_CONSTANT, 1) == 1)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Asks the world's manager about the swag mission; worlds outside 1–5 return false.
	/// </summary>
	public override bool isThisMissionUnlocked ()
	{
        switch (WORLD_CONSTANT)
        {
            case 1:
                return WorldManager.missionManager.world_1_MissionManager.isSwagMissionUnlocked(MISSION_CONSTANT); 
            case 2:
                return WorldManager.missionManager.world_2_MissionManager.isSwagMissionUnlocked(MISSION_CONSTANT);
            case 3:
                return WorldManager.missionManager.world_3_MissionManager.isSwagMissionUnlocked(MISSION_CONSTANT);
            case 4:
                return WorldManager.missionManager.world_4_MissionManager.isSwagMissionUnlocked(MISSION_CONSTANT);
            case 5:
                return WorldManager.missionManager.world_5_MissionManager.isSwagMissionUnlocked(MISSION_CONSTANT);
            default:
                Debug.Log("unknown WORLD_CONSTANT");
                return false;
        }
    }
}
