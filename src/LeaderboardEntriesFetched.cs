/// <summary>
/// Called with the entries downloaded from a leaderboard, and the board and filter they were asked for.
/// </summary>
public delegate void LeaderboardEntriesFetched(LeaderboardTypes.LeaderboardEntry[] entries, Leaderboard board, LeaderboardTypes.LeaderboardFilter filter);
