using System.Collections.Generic;

/// <summary>
/// One world's mission book. Each mission is saved through SaveGame under its own id: 1 once it is done.
/// Drift, jump, spin and donut missions are done at once; a swag mission counts its pickups (saved under
/// its id + SWAG_COUNT_SUFFIX) and is done from its first pickup (no world lists how many it has).
/// </summary>
public class WorldMissionManager
{
    private const int UNLOCKED = 1;
    private const string SWAG_COUNT_SUFFIX = "_SWAG_COUNT";

    public int completedMissions;
    public int TOTAL_NUMBER_OF_MISSIONS;

    private readonly List<string> missions;
    private readonly Dictionary<string, int> swagCounts = new Dictionary<string, int>();

    public WorldMissionManager(params string[] missionIds)
    {
        missions = new List<string>(missionIds);
        TOTAL_NUMBER_OF_MISSIONS = missions.Count;
        CountCompletedMissions();
    }

    public void UnlockDriftMission(string mission) { UnlockMission(mission); }
    public bool isDriftMissionUnlocked(string mission) { return IsUnlocked(mission); }

    public void UnlockJumpMission(string mission) { UnlockMission(mission); }
    public bool isJumpMissionUnlocked(string mission) { return IsUnlocked(mission); }

    public void UnlockSpinMission(string mission) { UnlockMission(mission); }
    public bool isSpinMissionUnlocked(string mission) { return IsUnlocked(mission); }

    public void UnlockDonutMission(string mission) { UnlockMission(mission); }
    public bool isDonutMissionUnlocked(string mission) { return IsUnlocked(mission); }

    public bool isSwagMissionUnlocked(string mission) { return IsUnlocked(mission); }

    /// <summary>
    /// One more pickup of this swag mission collected (kept until SaveSwagMissions).
    /// </summary>
    public void IncrementSwagMission(string mission)
    {
        if (string.IsNullOrEmpty(mission))
        {
            return;
        }
        swagCounts[mission] = GetSwagCount(mission) + 1;
    }

    /// <summary>
    /// Marks one pickup as collected, so SwagMissionChecker hides it from now on (it shows while its key is 1).
    /// </summary>
    public void UnlockSwagIndexMission(string swagIndex)
    {
        if (!string.IsNullOrEmpty(swagIndex))
        {
            SaveGame.SetInt(swagIndex, 0);
        }
    }

    /// <summary>
    /// Writes the pickup counts and completes each swag mission that has one.
    /// The caller saves the game afterwards.
    /// </summary>
    public void SaveSwagMissions()
    {
        foreach (KeyValuePair<string, int> swag in swagCounts)
        {
            SaveGame.SetInt(swag.Key + SWAG_COUNT_SUFFIX, swag.Value);
            if (swag.Value > 0 && !IsUnlocked(swag.Key))
            {
                SaveGame.SetInt(swag.Key, UNLOCKED);
            }
        }
        CountCompletedMissions();
    }

    private int GetSwagCount(string mission)
    {
        int count;
        if (!swagCounts.TryGetValue(mission, out count))
        {
            count = SaveGame.GetInt(mission + SWAG_COUNT_SUFFIX, 0);
        }
        return count;
    }

    private void UnlockMission(string mission)
    {
        if (string.IsNullOrEmpty(mission) || IsUnlocked(mission))
        {
            return;
        }
        SaveGame.SetInt(mission, UNLOCKED);
        SaveGame.Save();
        CountCompletedMissions();
    }

    private bool IsUnlocked(string mission)
    {
        return !string.IsNullOrEmpty(mission) && SaveGame.GetInt(mission, 0) == UNLOCKED;
    }

    private void CountCompletedMissions()
    {
        completedMissions = 0;
        foreach (string mission in missions)
        {
            if (IsUnlocked(mission))
            {
                completedMissions++;
            }
        }
    }
}
