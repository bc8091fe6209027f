/// <summary>
/// Platform services the game calls through Platform.Get(): sign-in, presence, stats, achievements,
/// leaderboards with ghost replays, and the save game's key store.
/// </summary>
public interface IPlatform
{
    void SignIn();
    void SetPresence(string presence);

    /// <summary>
    /// One overload per StatType: C# picks this one for an int argument and the next for a float,
    /// so a literal like 1 and one like 0.5f reach different methods.
    /// </summary>
    void IncrementStat(string statID, int valueAdd);
    void IncrementStat(string statID, float valueAdd);
    void UnlockAchievement(string achievementID);

    /// <summary>
    /// The leaderboard calls hand back results through callbacks rather than return values;
    /// onDownloaded gets the board and filter along with the entries, so one handler can serve
    /// several requests.
    /// </summary>
    void GetLeaderboardEntries(Leaderboard board, LeaderboardTypes.LeaderboardFilter leaderboardType, LeaderboardEntriesFetched onDownloaded, PlatformAPIFailed onFailed);
    void GetBestReplayForLeaderboard(Leaderboard boardID, LeaderboardTypes.GhostCarFilterType type, LeaderboardReplayDownloadedForFilter onFetch, PlatformAPIFailed onFail);
    void DownloadReplayForLeaderboardEntry(Leaderboard boardID, LeaderboardTypes.LeaderboardEntry entry, LeaderboardReplayDownloaded onFetch, PlatformAPIFailed onFail);
    /// <summary>
    /// These three each report one int through onSuccess, and any failure as a string through
    /// onFail.
    /// </summary>
    void GetNumberOfEntriesInLeaderboard(Leaderboard boardID, PlatformAPISuccessWithResult<int> onSuccess, PlatformAPIFailed onFail);
    void GetPlayerRank(Leaderboard boardID, PlatformAPISuccessWithResult<int> onSuccess, PlatformAPIFailed onFail);
    void GetPlayerHighScore(Leaderboard boardID, PlatformAPISuccessWithResult<int> onSuccess, PlatformAPIFailed onFail);
    /// <summary>
    /// Takes two pairs of callbacks: onSuccess and onFail report the score upload, and
    /// onGhostUploaded and onGhostUploadFailed report the replay upload separately.
    /// </summary>
    void UploadScore(Leaderboard leaderboard, int score, int[] details, byte[] replayData, PlatformAPISuccessWithResult<bool> onSuccess, PlatformAPIFailed onFail, PlatformAPISuccess onGhostUploaded, PlatformAPIFailed onGhostUploadFailed);

    /// <summary>
    /// Typed key store for the save game; the defaults are optional parameters, so GetInt(key)
    /// passes 0 and GetString(key) passes an empty string.
    /// </summary>
    float GetFloat(string key, float defaultValue = 0f);
    int GetInt(string key, int defaultValue = 0);
    string GetString(string key, string defaultValue = "");
    void SetFloat(string key, float value);
    void SetInt(string key, int value);
    void SetString(string key, string value);
    void SaveLocal();
    void LoadLocal();
    void DeleteSave();
    bool IsSaveGameLoaded();
}
