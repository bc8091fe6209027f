/// <summary>
/// The overworld's mission books, one per world, made fresh (from the save) each time free roam starts.
/// Only world 1 has missions in the game's scripts (World1_Drift_Mission_1..5, World1_Jump_Mission_1..2);
/// the other worlds' books are empty.
/// </summary>
public class MissionManager
{
    public WorldMissionManager world_1_MissionManager;
    public WorldMissionManager world_2_MissionManager;
    public WorldMissionManager world_3_MissionManager;
    public WorldMissionManager world_4_MissionManager;
    public WorldMissionManager world_5_MissionManager;

    public MissionManager()
    {
        world_1_MissionManager = new WorldMissionManager(
            PlayerPrefsConstants.WORLD_1_MISSION_DRIFT_BETWEEN_CONTAINERS,
            PlayerPrefsConstants.WORLD_1_MISSION_DRIFT_UNDER_CRANE,
            PlayerPrefsConstants.WORLD_1_MISSION_DRIFT_BETWEEN_LAMPS,
            PlayerPrefsConstants.WORLD_1_MISSION_DRIFT_UNDER_DIGGER,
            PlayerPrefsConstants.WORLD_1_MISSION_DRIFT_BETWEEN_CONTAINERS_JUMP,
            PlayerPrefsConstants.WORLD_1_MISSION_JUMP_1,
            PlayerPrefsConstants.WORLD_1_MISSION_JUMP_2);
        world_2_MissionManager = new WorldMissionManager();
        world_3_MissionManager = new WorldMissionManager();
        world_4_MissionManager = new WorldMissionManager();
        world_5_MissionManager = new WorldMissionManager();
    }
}
