/// <summary>
/// Leaderboards of the first drift circuit and the first driftkhana, as the tutorial menu items open them.
/// </summary>
public enum LeaderBoardsEnum
{
    DriftkhanaLeaderboardNumber = (int)Leaderboard.Driftkhana_Track_1,
    DriftCircuitLeaderboardNumber = (int)Leaderboard.Drift_Track_1
}
