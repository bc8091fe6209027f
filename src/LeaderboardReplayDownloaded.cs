/// <summary>
/// Called with the compressed replay data downloaded for a leaderboard entry.
/// </summary>
public delegate void LeaderboardReplayDownloaded(byte[] replayDataCompressed);
