/// <summary>
/// Leaderboard filters, ghost filters, entries and the per-board name tables (indexed by Leaderboard).
/// </summary>
public static class LeaderboardTypes
{
    public enum LeaderboardFilter
    {
        AroundUser,
        Friends,
        Global,
        OnlyMe
    }

    /// <summary>
    /// Whose ghost races with the player; None must stay 0 (the saved default) and OnlyMe 1 (the ghost option's "Personal").
    /// </summary>
    public enum GhostCarFilterType
    {
        None = 0,
        OnlyMe = 1,
        Global,
        Friends
    }

    public class LeaderboardEntry
    {
        public string platformUserID;
        public string platformUserName;
        public int rank;
        public int score;
        /// <summary>Index of the car the score was set with.</summary>
        public int scoreDetails;
        /// <summary>Handle of the attached replay, 0 if none.</summary>
        public ulong replayDataID;
    }

    public enum E
    {
        WORLD_1_DRIFT_EASY = 0
    }

    /// <summary>
    /// Steam leaderboard names.
    /// </summary>
    public static readonly string[] k_LeaderboardNames = new string[]
    {
        "Drift_Tutorial_1", "Drift_Tutorial_2", "Drift_Tutorial_3", "Driftkhana_Tutorial_1", "Driftkhana_Tutorial_2",
        "Driftkhana_Track_1", "Driftkhana_Track_2", "Driftkhana_Track_3", "Driftkhana_Track_4", "Driftkhana_Track_5",
        "Driftkhana_Track_6", "Driftkhana_Track_7", "Driftkhana_Track_8", "Driftkhana_Track_9",
        "Drift_Track_1", "Drift_Track_2", "Drift_Track_3", "Drift_Track_4", "Drift_Track_5",
        "Drift_Track_6", "Drift_Track_7", "Drift_Track_8", "Drift_Track_9", "Drift_Track_10",
        "Mountain_Drift_Track_1", "Mountain_Drift_Track_2", "Mountain_Drift_Track_3", "Mountain_Drift_Track_4",
        "Night_Drift_Track_1", "Night_Drift_Track_2", "Night_Drift_Track_3", "Night_Drift_Track_4", "Night_Drift_Track_5"
    };

    /// <summary>
    /// Localisation ids of the event names (night events share their day track's name).
    /// </summary>
    public static readonly string[] k_LeaderboardNamesForDisplay = new string[]
    {
        "txt_bow_list", "txt_acai_loop", "txt_kebab_way_back", "txt_plaza_panic", "txt_quad_swerve",
        "txt_goober_happy_loop", "txt_bonus_bowl", "txt_double_trouble", "txt_watermelon_loop", "txt_banzai_derby",
        "txt_montecarlo_196", "txt_favorelli_and_play_196", "txt_rolling_dutchman", "txt_no_party_like_a_rally_party",
        "txt_hubcap_hill", "txt_watermelon_dome", "txt_watermelon_stadium", "txt_the_lubeloo", "txt_pacific_drifter",
        "txt_pole_position", "txt_titan_triad", "txt_dirty_dive", "txt_ollie_outside", "txt_kid_missoula",
        "txt_haul_miji_data", "txt_goober_summit", "txt_breda_timmer_data", "txt_kevin_flagg_data",
        "txt_hubcap_hill", "txt_goober_happy_loop", "txt_watermelon_dome", "txt_titan_triad", "txt_water_drop"
    };

    /// <summary>
    /// Leaderboard ids on Android.
    /// </summary>
    public static readonly string[] k_AndroidIds = System.Array.ConvertAll(k_LeaderboardNames, name => name.ToLowerInvariant());
}
