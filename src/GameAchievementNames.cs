/// <summary>
/// Ids of the game's 20 achievements.
/// </summary>
public static class GameAchievementNames
{
    /// <summary>
    /// Each value repeats its constant's own name, spelled exactly as it stands. A const string is
    /// copied into every caller when that caller is compiled, so a changed value reaches only the
    /// code that is rebuilt. Renaming a constant while keeping its string leaves the id itself
    /// unchanged.
    /// </summary>
    public const string BuzzControlTower = "BuzzControlTower";
    public const string GoodSkills = "GoodSkills";
    public const string MadSkills = "MadSkills";
    public const string InsaneSkills = "InsaneSkills";
    public const string MasterDrifer = "MasterDrifer";
    public const string SakeBombs = "SakeBombs";
    public const string HoonAirlines = "HoonAirlines";
    public const string DoubleRainbow = "DoubleRainbow";
    public const string CubicRuckus = "CubicRuckus";
    public const string SpinDoctor = "SpinDoctor";
    public const string WashingMachine = "WashingMachine";
    public const string JellyFilledDonuts = "JellyFilledDonuts";
    public const string BaconDonuts = "BaconDonuts";
    public const string TheLongDrift = "TheLongDrift";
    public const string DriftLineApprentice = "DriftLineApprentice";
    public const string DriftLineMaster = "DriftLineMaster";
    public const string MultiplierMaster = "MultiplierMaster";
    public const string MidnightDrifter = "MidnightDrifter";
    public const string MidnightMaster = "MidnightMaster";
    public const string TheCompletionist = "TheCompletionist";
}
