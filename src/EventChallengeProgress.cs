/// <summary>
/// Event-challenge progress per world (index 0-based, world 1 = 0), counted over the world's day events
/// (EventChallengeManager.GetDayEventsInWorld). When all of them are complete the world's night event
/// unlocks: WORLD_n_NIGHT_EVENT_UNLOCKED = 1, plus a "just unlocked" flag that stays set until the
/// overworld has shown the notice (ClearJustUnlockedNightEvent).
/// </summary>
public static class EventChallengeProgress
{
    /// <summary>
    /// Both flags count as set only when they equal 1; a missing key reads as 0 and counts as
    /// locked.
    /// </summary>
    private const int UNLOCKED = 1;

    /// <summary>
    /// The array position is the 0-based world, and its five entries bound the unlock loop; a world
    /// outside 0-4 throws in IsNightEventUnlocked.
    /// </summary>
    private static readonly string[] NightEventKeys =
    {
        PlayerPrefsConstants.WORLD_1_NIGHT_EVENT_UNLOCKED, PlayerPrefsConstants.WORLD_2_NIGHT_EVENT_UNLOCKED,
        PlayerPrefsConstants.WORLD_3_NIGHT_EVENT_UNLOCKED, PlayerPrefsConstants.WORLD_4_NIGHT_EVENT_UNLOCKED,
        PlayerPrefsConstants.WORLD_5_NIGHT_EVENT_UNLOCKED
    };

    /// <summary>
    /// The totals are computed once, when the class is first used. Every Table row has five
    /// challenges, so each total is five times the number of the world's day events.
    /// </summary>
    public static readonly int World_1_Num_Event_Challenges = GetNumberEventChallengesInWorld(0);
    public static readonly int World_2_Num_Event_Challenges = GetNumberEventChallengesInWorld(1);
    public static readonly int World_3_Num_Event_Challenges = GetNumberEventChallengesInWorld(2);
    public static readonly int World_4_Num_Event_Challenges = GetNumberEventChallengesInWorld(3);
    public static readonly int World_5_Num_Event_Challenges = GetNumberEventChallengesInWorld(4);

    /// <summary>
    /// The world is the argument, not a saved current world; the method sums the saved completions
    /// over that world's day events.
    /// </summary>
    public static int GetNumberEventChallengesCompleteInCurrentWorld(int world)
    {
        int complete = 0;
        foreach (Leaderboard board in EventChallengeManager.GetDayEventsInWorld(world))
        {
            complete += EventChallengeManager.Instance().GetNumChallengesComplete(board);
        }
        return complete;
    }

    public static bool isAllEventChallengesComplete(int world)
    {
        // A world with no day events has a total of 0 and so counts as complete.
        return GetNumberEventChallengesCompleteInCurrentWorld(world) >= GetNumberEventChallengesInWorld(world);
    }

    /// <summary>
    /// How many of the world's event challenges are still to do before its night event unlocks.
    /// </summary>
    public static int GetEventChallengeProgress(int world)
    {
        // For example, a world with 25 challenges and 18 done returns 7.
        return GetNumberEventChallengesInWorld(world) - GetNumberEventChallengesCompleteInCurrentWorld(world);
    }

    public static void CheckAllNightEventUnlocks()
    {
        bool unlockedAny = false;
        for (int world = 0; world < NightEventKeys.Length; world++)
        {
            // Worlds already unlocked are skipped, so the just-unlocked flag is raised only once
            // per world.
            if (!IsNightEventUnlocked(world) && isAllEventChallengesComplete(world))
            {
                SaveGame.SetInt(NightEventKeys[world], UNLOCKED);
                SaveGame.SetInt(JustUnlockedKey(world), UNLOCKED);
                unlockedAny = true;
            }
        }
        if (unlockedAny)
        {
            // A single save covers every world unlocked in this pass, and nothing is written when
            // none changed.
            SaveGame.Save();
        }
    }

    public static bool IsNightEventUnlocked(int world)
    {
        return SaveGame.GetInt(NightEventKeys[world], 0) == UNLOCKED;
    }

    public static bool DidJustUnlockNightEvent(int world)
    {
        return SaveGame.GetInt(JustUnlockedKey(world), 0) == UNLOCKED;
    }

    public static void ClearJustUnlockedNightEvent(int world)
    {
        // Writing 0 rather than deleting the key still makes DidJustUnlockNightEvent false, and
        // the save makes this survive a restart.
        SaveGame.SetInt(JustUnlockedKey(world), 0);
        SaveGame.Save();
    }

    private static int GetNumberEventChallengesInWorld(int world)
    {
        int total = 0;
        foreach (Leaderboard board in EventChallengeManager.GetDayEventsInWorld(world))
        {
            total += EventChallengeManager.Instance().GetNumChallenges(board);
        }
        return total;
    }

    private static string JustUnlockedKey(int world)
    {
        // The key uses the 1-based world number, so world 0 gives
        // "WORLD_1_NIGHT_EVENT_JUST_UNLOCKED".
        return "WORLD_" + (world + 1) + "_NIGHT_EVENT_JUST_UNLOCKED";
    }
}
