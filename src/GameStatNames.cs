/// <summary>
/// Ids of the game's stats, and which are whole numbers and which fractions.
/// </summary>
public static class GameStatNames
{
    /// <summary>
    /// Each id's text equals its constant name, and the id is what gets passed to
    /// IPlatform.IncrementStat; allStats below lists all eleven ids once, in this same order.
    /// </summary>
    public const string BlocksSmashedCount = "BlocksSmashedCount";
    public const string DonutCount = "DonutCount";
    public const string DriftTracksPlayed = "DriftTracksPlayed";
    public const string DriftkhanasPlayed = "DriftkhanasPlayed";
    public const string FellIntoWaterCount = "FellIntoWaterCount";
    public const string MtnLevelsPlayed = "MtnLevelsPlayed";
    public const string PaintJobCount = "PaintJobCount";
    public const string PerfectDriftLineCount = "PerfectDriftLineCount";
    public const string SpinZoneCount = "SpinZoneCount";
    /// <summary>
    /// Airborne time in seconds, and the one entry that allStats marks Float; it matches the float
    /// overload of IPlatform.IncrementStat, while every other stat here is Int.
    /// </summary>
    public const string TimeAirborneInFreeRoam = "TimeAirborneInFreeRoam";
    public const string TotalLevelsPlayed = "TotalLevelsPlayed";

    /// <summary>
    /// Kind of number each stat holds, recorded per stat in allStats.
    /// </summary>
    public enum StatType
    {
        Int,
        Float
    }

    /// <summary>
    /// Pairs one of the id constants above with its StatType; allStats builds one of these per stat
    /// with object initialisers.
    /// </summary>
    public class StatInstance
    {
        public string id;
        public StatType type;
    }

    /// <summary>
    /// Every stat; only the airborne time (seconds) is a float.
    /// </summary>
    public static readonly StatInstance[] allStats = new StatInstance[]
    {
        new StatInstance() { id = BlocksSmashedCount, type = StatType.Int },
        new StatInstance() { id = DonutCount, type = StatType.Int },
        new StatInstance() { id = DriftTracksPlayed, type = StatType.Int },
        new StatInstance() { id = DriftkhanasPlayed, type = StatType.Int },
        new StatInstance() { id = FellIntoWaterCount, type = StatType.Int },
        new StatInstance() { id = MtnLevelsPlayed, type = StatType.Int },
        new StatInstance() { id = PaintJobCount, type = StatType.Int },
        new StatInstance() { id = PerfectDriftLineCount, type = StatType.Int },
        new StatInstance() { id = SpinZoneCount, type = StatType.Int },
        new StatInstance() { id = TimeAirborneInFreeRoam, type = StatType.Float },
        new StatInstance() { id = TotalLevelsPlayed, type = StatType.Int }
    };
}
