// Stand-in for Steamworks.NET's SteamAPI, SteamClient, SteamUser, SteamFriends and SteamUtils (one signed-in user, in memory).
namespace Steamworks
{
    public static class Packsize
    {
        public static bool Test() { return true; }
    }

    public static class DllCheck
    {
        public static bool Test() { return true; }
    }

    public static class SteamAPI
    {
        /// <summary>Starts when the client runs (SteamStandIn.ClientRunning; the user is signed in).</summary>
        public static bool Init() { return SteamStandIn.ClientRunning; }

        /// <summary>The program already runs under this client: no restart through Steam is needed.</summary>
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return false; }

        /// <summary>Delivers every pending call result and callback, in the order they were queued.</summary>
        public static void RunCallbacks() { SteamStandIn.RunCallbacks(); }

        /// <summary>Drops the results still waiting.</summary>
        public static void Shutdown() { SteamStandIn.DropPending(); }
    }

    public static class SteamClient
    {
        internal static SteamAPIWarningMessageHook_t warningHook;

        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { warningHook = pFunction; }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() { return SteamStandIn.Me; }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() { return SteamStandIn.UserName; }

        public static string GetFriendPersonaName(CSteamID steamIDFriend) { return SteamStandIn.NameOf(steamIDFriend.m_SteamID); }
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID() { return new AppId_t(1); }
    }
}
