/// <summary>
/// Called with the ghost replay downloaded for a leaderboard and ghost filter.
/// </summary>
public delegate void LeaderboardReplayDownloadedForFilter(Leaderboard board, LeaderboardTypes.GhostCarFilterType filter, byte[] replayDataCompressed);
