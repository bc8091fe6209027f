// Stand-in for Steamworks.NET's call-result and callback structs, filled in by the in-memory Steam client.
namespace Steamworks
{
    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardUGCSet_t
    {
        public EResult m_eResult;
        public SteamLeaderboard_t m_hSteamLeaderboard;
    }

    public struct RemoteStorageFileShareResult_t
    {
        public EResult m_eResult;
        public UGCHandle_t m_hFile;
    }

    /// <summary>
    /// Unlike Steamworks.NET's struct, this one has no app id or owner fields; it gives only the
    /// result, handle, size and file name.
    /// </summary>
    public struct RemoteStorageDownloadUGCResult_t
    {
        public EResult m_eResult;
        public UGCHandle_t m_hFile;
        public int m_nSizeInBytes;
        public string m_pchFileName;
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
        public CSteamID m_steamIDUser;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }
}
