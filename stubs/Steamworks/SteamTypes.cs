// Stand-in for Steamworks.NET's handle, id and enum types (namespace Steamworks), used by the in-memory Steam client.
namespace Steamworks
{
    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, System.Text.StringBuilder pchDebugText);

    public record struct SteamAPICall_t(ulong m_SteamAPICall)
    {
        public const ulong k_uAPICallInvalid = 0;
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(k_uAPICallInvalid);
        public static explicit operator SteamAPICall_t(ulong value) { return new SteamAPICall_t(value); }
        public override string ToString() { return m_SteamAPICall.ToString(); }
    }

    public record struct SteamLeaderboard_t(ulong m_SteamLeaderboard)
    {
        public static explicit operator SteamLeaderboard_t(ulong value) { return new SteamLeaderboard_t(value); }
        public override string ToString() { return m_SteamLeaderboard.ToString(); }
    }

    public record struct SteamLeaderboardEntries_t(ulong m_SteamLeaderboardEntries)
    {
        public override string ToString() { return m_SteamLeaderboardEntries.ToString(); }
    }

    public record struct UGCHandle_t(ulong m_UGCHandle)
    {
        public static readonly UGCHandle_t Invalid = new UGCHandle_t(ulong.MaxValue);
        public static explicit operator UGCHandle_t(ulong value) { return new UGCHandle_t(value); }
        public override string ToString() { return m_UGCHandle.ToString(); }
    }

    public record struct AppId_t(uint m_AppId)
    {
        public static readonly AppId_t Invalid = new AppId_t(0);
        public override string ToString() { return m_AppId.ToString(); }
    }

    public record struct CGameID(ulong m_GameID)
    {
        public CGameID(AppId_t nAppID) : this((ulong)nAppID.m_AppId) { }
        public ulong ToUInt64() { return m_GameID; }
        public static explicit operator ulong(CGameID id) { return id.m_GameID; }
        public override string ToString() { return m_GameID.ToString(); }
    }

    /// <summary>
    /// Holds only the raw 64-bit id. Steamworks.NET's CSteamID also offers validity checks and
    /// account parts, which this stub lacks.
    /// </summary>
    public record struct CSteamID(ulong m_SteamID)
    {
        public static explicit operator ulong(CSteamID id) { return id.m_SteamID; }
        public override string ToString() { return m_SteamID.ToString(); }
    }

    /// <summary>
    /// Only some of Steam's result codes are defined here; the real EResult has many more.
    /// </summary>
    public enum EResult
    {
        k_EResultNone = 0,
        k_EResultOK = 1,
        k_EResultFail = 2,
        k_EResultNoConnection = 3,
        k_EResultInvalidParam = 8,
        k_EResultFileNotFound = 9,
        k_EResultBusy = 10,
        k_EResultAccessDenied = 15,
        k_EResultTimeout = 16,
        k_EResultIOFailure = 33,
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal = 0,
        k_ELeaderboardDataRequestGlobalAroundUser = 1,
        k_ELeaderboardDataRequestFriends = 2,
        k_ELeaderboardDataRequestUsers = 3,
    }

    public enum ELeaderboardSortMethod
    {
        k_ELeaderboardSortMethodNone = 0,
        k_ELeaderboardSortMethodAscending = 1,
        k_ELeaderboardSortMethodDescending = 2,
    }

    public enum ELeaderboardDisplayType
    {
        k_ELeaderboardDisplayTypeNone = 0,
        k_ELeaderboardDisplayTypeNumeric = 1,
        k_ELeaderboardDisplayTypeTimeSeconds = 2,
        k_ELeaderboardDisplayTypeTimeMilliSeconds = 3,
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodNone = 0,
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
        k_ELeaderboardUploadScoreMethodForceUpdate = 2,
    }

    public enum EUGCReadAction
    {
        k_EUGCRead_ContinueReadingUntilFinished = 0,
        k_EUGCRead_ContinueReading = 1,
        k_EUGCRead_Close = 2,
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
        public UGCHandle_t m_hUGC;
    }
}
