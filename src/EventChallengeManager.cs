using System.Collections.Generic;

/// <summary>
/// The challenges of each event (up to five, one row of the table below per Leaderboard value), the
/// live progress of the event being played, and their completion, saved through SaveGame under
/// "&lt;Leaderboard name&gt;_CHALLENGE_&lt;index&gt;" (1 = done). An event's challenges are measured from
/// NotifyEventStarted on and completed at NotifyEventEnded: counts and score whenever the event ends,
/// "without crashing" / "without falling into the water" only when it was finished (time run out, or
/// the last lap driven).
/// </summary>
public class EventChallengeManager
{
    private enum Kind { Score, BonusBlocks, DriftLines, PerfectDriftLines, ClippingPoints, Donuts, SpinZones, NoCrash, NoWater }

    private struct Challenge
    {
        public Kind kind;
        public int target;
    }

    // Localisation ids of the descriptions, by Kind; {0} is the target.
    private static readonly string[] DescriptionIds =
    {
        "txt_challenge_score", "txt_challenge_bonus_blocks", "txt_challenge_drift_lines", "txt_challenge_perfect_drift_lines",
        "txt_challenge_clipping_points", "txt_challenge_donuts", "txt_challenge_spin_zones", "txt_challenge_no_crash", "txt_challenge_no_water"
    };
    private const string FAILED_ID = "txt_challenge_failed";
    private const int DONE = 1;

    private static Challenge C(Kind kind, int target = 1)
    {
        return new Challenge { kind = kind, target = target };
    }

    // One row per Leaderboard value. Tutorials 1-3 (bonus blocks, clipping points) give no drift points;
    // drift, mountain and night events (14-32) end "finished" on their last lap (DirectionChecker), yet they
    // hold counts and scores only.
    private static readonly Challenge[][] Table =
    {
        new[] { C(Kind.Score, 10000), C(Kind.Score, 25000), C(Kind.Score, 50000), C(Kind.NoCrash), C(Kind.NoWater) },
        new[] { C(Kind.BonusBlocks, 5), C(Kind.BonusBlocks, 10), C(Kind.BonusBlocks, 20), C(Kind.NoCrash), C(Kind.NoWater) },
        new[] { C(Kind.ClippingPoints, 1000), C(Kind.ClippingPoints, 3000), C(Kind.ClippingPoints, 6000), C(Kind.NoCrash), C(Kind.NoWater) },
        new[] { C(Kind.Donuts, 2), C(Kind.Donuts, 5), C(Kind.Donuts, 10), C(Kind.Score, 20000), C(Kind.NoCrash) },
        new[] { C(Kind.SpinZones, 2), C(Kind.SpinZones, 4), C(Kind.SpinZones, 8), C(Kind.Score, 20000), C(Kind.NoCrash) },
        // Driftkhana 1-9
        new[] { C(Kind.Score, 50000), C(Kind.Score, 100000), C(Kind.Donuts, 5), C(Kind.SpinZones, 3), C(Kind.NoCrash) },
        new[] { C(Kind.Score, 50000), C(Kind.Score, 100000), C(Kind.BonusBlocks, 20), C(Kind.NoCrash), C(Kind.NoWater) },
        new[] { C(Kind.Score, 75000), C(Kind.Score, 150000), C(Kind.Donuts, 8), C(Kind.ClippingPoints, 5000), C(Kind.NoCrash) },
        new[] { C(Kind.Score, 75000), C(Kind.Score, 150000), C(Kind.SpinZones, 5), C(Kind.BonusBlocks, 15), C(Kind.NoWater) },
        new[] { C(Kind.Score, 100000), C(Kind.Score, 200000), C(Kind.Donuts, 10), C(Kind.BonusBlocks, 20), C(Kind.NoCrash) },
        new[] { C(Kind.Score, 100000), C(Kind.Score, 200000), C(Kind.SpinZones, 6), C(Kind.ClippingPoints, 8000), C(Kind.NoWater) },
        new[] { C(Kind.Score, 125000), C(Kind.Score, 250000), C(Kind.Donuts, 12), C(Kind.SpinZones, 6), C(Kind.NoCrash) },
        new[] { C(Kind.Score, 125000), C(Kind.Score, 250000), C(Kind.BonusBlocks, 25), C(Kind.ClippingPoints, 10000), C(Kind.NoWater) },
        new[] { C(Kind.Score, 100000), C(Kind.Score, 200000), C(Kind.Donuts, 10), C(Kind.SpinZones, 5), C(Kind.NoCrash) },
        // Drift tracks 1-10
        new[] { C(Kind.Score, 100000), C(Kind.Score, 250000), C(Kind.Score, 500000), C(Kind.DriftLines, 5), C(Kind.ClippingPoints, 3000) },
        new[] { C(Kind.Score, 150000), C(Kind.Score, 350000), C(Kind.Score, 700000), C(Kind.DriftLines, 8), C(Kind.PerfectDriftLines, 2) },
        new[] { C(Kind.Score, 150000), C(Kind.Score, 350000), C(Kind.Score, 700000), C(Kind.ClippingPoints, 6000), C(Kind.PerfectDriftLines, 2) },
        new[] { C(Kind.Score, 125000), C(Kind.Score, 300000), C(Kind.Score, 600000), C(Kind.DriftLines, 6), C(Kind.ClippingPoints, 4000) },
        new[] { C(Kind.Score, 100000), C(Kind.Score, 250000), C(Kind.Score, 500000), C(Kind.DriftLines, 5), C(Kind.PerfectDriftLines, 2) },
        new[] { C(Kind.Score, 125000), C(Kind.Score, 300000), C(Kind.Score, 600000), C(Kind.PerfectDriftLines, 2), C(Kind.ClippingPoints, 4000) },
        new[] { C(Kind.Score, 200000), C(Kind.Score, 400000), C(Kind.Score, 800000), C(Kind.DriftLines, 10), C(Kind.ClippingPoints, 8000) },
        new[] { C(Kind.Score, 200000), C(Kind.Score, 400000), C(Kind.Score, 800000), C(Kind.PerfectDriftLines, 3), C(Kind.BonusBlocks, 10) },
        new[] { C(Kind.Score, 250000), C(Kind.Score, 500000), C(Kind.Score, 1000000), C(Kind.DriftLines, 12), C(Kind.ClippingPoints, 10000) },
        new[] { C(Kind.Score, 250000), C(Kind.Score, 500000), C(Kind.Score, 1000000), C(Kind.PerfectDriftLines, 4), C(Kind.ClippingPoints, 10000) },
        // Mountain drift tracks 1-4
        new[] { C(Kind.Score, 75000), C(Kind.Score, 150000), C(Kind.Score, 300000), C(Kind.DriftLines, 5), C(Kind.ClippingPoints, 5000) },
        new[] { C(Kind.Score, 75000), C(Kind.Score, 150000), C(Kind.Score, 300000), C(Kind.PerfectDriftLines, 2), C(Kind.DriftLines, 6) },
        new[] { C(Kind.Score, 100000), C(Kind.Score, 200000), C(Kind.Score, 400000), C(Kind.DriftLines, 8), C(Kind.ClippingPoints, 6000) },
        new[] { C(Kind.Score, 100000), C(Kind.Score, 200000), C(Kind.Score, 400000), C(Kind.PerfectDriftLines, 3), C(Kind.ClippingPoints, 6000) },
        // Night drift tracks 1-5
        new[] { C(Kind.Score, 100000), C(Kind.Score, 200000), C(Kind.Score, 400000), C(Kind.DriftLines, 5), C(Kind.ClippingPoints, 4000) },
        new[] { C(Kind.Score, 100000), C(Kind.Score, 200000), C(Kind.Score, 400000), C(Kind.Donuts, 5), C(Kind.SpinZones, 3) },
        new[] { C(Kind.Score, 150000), C(Kind.Score, 300000), C(Kind.Score, 600000), C(Kind.DriftLines, 8), C(Kind.PerfectDriftLines, 2) },
        new[] { C(Kind.Score, 200000), C(Kind.Score, 400000), C(Kind.Score, 800000), C(Kind.DriftLines, 10), C(Kind.ClippingPoints, 8000) },
        new[] { C(Kind.Score, 250000), C(Kind.Score, 500000), C(Kind.Score, 1000000), C(Kind.PerfectDriftLines, 4), C(Kind.ClippingPoints, 10000) },
    };

    // World (0-based) of each event, from the W1..W5 of its scene; the tutorials by their scenes' places
    // (Boardwalk = world 1, Goober Track = world 2), as the event list unlocks them.
    private static readonly int[] EventWorld =
    {
        0, 0, 0, 1, 1,
        1, 1, 2, 2, 3, 3, 4, 4, 3,
        0, 2, 2, 1, 0, 1, 3, 3, 4, 4,
        3, 3, 4, 4,
        0, 1, 2, 3, 4
    };

    private static EventChallengeManager instance;

    // The event last started; its progress stays readable after it ends (post-game screen).
    private int currentEvent = -1;
    private bool eventRunning;
    private bool finished;
    private bool crashed;
    private bool fellIntoWater;
    private readonly int[] progress = new int[DescriptionIds.Length];

    public static EventChallengeManager Instance()
    {
        if (instance == null)
        {
            instance = new EventChallengeManager();
        }
        return instance;
    }

    /// <summary>
    /// The day events of a world, whose challenges unlock its night event.
    /// </summary>
    public static List<Leaderboard> GetDayEventsInWorld(int world)
    {
        List<Leaderboard> events = new List<Leaderboard>();
        for (int i = 0; i < (int)Leaderboard.Night_Drift_Track_1; i++)
        {
            if (EventWorld[i] == world)
            {
                events.Add((Leaderboard)i);
            }
        }
        return events;
    }

    public int GetNumChallenges(Leaderboard board)
    {
        return Table[(int)board].Length;
    }

    public int GetNumChallengesComplete(Leaderboard board)
    {
        int complete = 0;
        for (int i = 0; i < Table[(int)board].Length; i++)
        {
            if (IsComplete(board, i))
            {
                complete++;
            }
        }
        return complete;
    }

    public void GetEventChallengeInfo(Leaderboard board, out int numChallenges, out int numChallengesComplete)
    {
        numChallenges = GetNumChallenges(board);
        numChallengesComplete = GetNumChallengesComplete(board);
    }

    public List<string> GetChallengeDescriptions(Leaderboard board)
    {
        List<string> descriptions = new List<string>();
        foreach (Challenge challenge in Table[(int)board])
        {
            descriptions.Add(string.Format(Localization.getString(DescriptionIds[(int)challenge.kind]), challenge.target));
        }
        return descriptions;
    }

    public List<bool> GetChallengeCompletionStates(Leaderboard board)
    {
        List<bool> states = new List<bool>();
        for (int i = 0; i < Table[(int)board].Length; i++)
        {
            states.Add(IsComplete(board, i));
        }
        return states;
    }

    /// <summary>
    /// Progress of each challenge of the event last played, e.g. "3/5"; null if no event was played yet or
    /// the event shown (the saved current leaderboard) is another one.
    /// </summary>
    public List<string> GetChallengeStatusDescriptions()
    {
        if (currentEvent < 0 || currentEvent != SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM))
        {
            return null;
        }
        List<string> statuses = new List<string>();
        foreach (Challenge challenge in Table[currentEvent])
        {
            bool failed = (challenge.kind == Kind.NoCrash && crashed) || (challenge.kind == Kind.NoWater && fellIntoWater);
            statuses.Add(failed ? Localization.getString(FAILED_ID) : System.Math.Min(Progress(challenge.kind), challenge.target) + "/" + challenge.target);
        }
        return statuses;
    }

    public void NotifyEventStarted(Leaderboard board)
    {
        currentEvent = (int)board;
        eventRunning = true;
        finished = crashed = fellIntoWater = false;
        System.Array.Clear(progress, 0, progress.Length);
    }

    /// <summary>
    /// Completes and saves every challenge of the event that was met, then checks the night-event unlocks.
    /// </summary>
    public void NotifyEventEnded(bool finishedEvent)
    {
        if (!eventRunning)
        {
            return;
        }
        progress[(int)Kind.Score] = Progress(Kind.Score);
        eventRunning = false;
        finished = finishedEvent;

        Leaderboard board = (Leaderboard)currentEvent;
        bool completedAny = false;
        for (int i = 0; i < Table[currentEvent].Length; i++)
        {
            if (!IsComplete(board, i) && IsMet(Table[currentEvent][i]))
            {
                SaveGame.SetInt(SaveKey(board, i), DONE);
                completedAny = true;
            }
        }
        if (completedAny)
        {
            SaveGame.Save();
            EventChallengeProgress.CheckAllNightEventUnlocks();
        }
    }

    public void NotifyBonusBlock() { Count(Kind.BonusBlocks, 1); }
    public void NotifyClippingPoint(int pointsTimesMultiplier) { Count(Kind.ClippingPoints, pointsTimesMultiplier); }
    public void NotifyDonut() { Count(Kind.Donuts, 1); }
    public void NotifySpinZone() { Count(Kind.SpinZones, 1); }

    public void NotifyDriftLine(int pointsTimesMultiplier, bool hasPerfectBonus)
    {
        Count(Kind.DriftLines, 1);
        if (hasPerfectBonus)
        {
            Count(Kind.PerfectDriftLines, 1);
        }
    }

    public void NotifyCrashed()
    {
        if (eventRunning)
        {
            crashed = true;
        }
    }

    public void NotifyFellIntoWater()
    {
        if (eventRunning)
        {
            fellIntoWater = true;
        }
    }

    private void Count(Kind kind, int amount)
    {
        if (eventRunning)
        {
            progress[(int)kind] += amount;
        }
    }

    // The score is read live from the level's points manager (including the combo still running) while the
    // event runs, and kept from its end afterwards.
    private int Progress(Kind kind)
    {
        if (kind == Kind.Score && eventRunning && GameEntryPoint.levelManager != null)
        {
            return GameEntryPoint.levelManager.pointsManager.getTotalPointsIncludingCurrentCombo();
        }
        return progress[(int)kind];
    }

    private bool IsMet(Challenge challenge)
    {
        switch (challenge.kind)
        {
            case Kind.NoCrash:
                return finished && !crashed;
            case Kind.NoWater:
                return finished && !fellIntoWater;
            default:
                return Progress(challenge.kind) >= challenge.target;
        }
    }

    private static bool IsComplete(Leaderboard board, int index)
    {
        return SaveGame.GetInt(SaveKey(board, index), 0) == DONE;
    }

    private static string SaveKey(Leaderboard board, int index)
    {
        return board + "_CHALLENGE_" + index;
    }
}
