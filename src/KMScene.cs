/// <summary>
/// Build indices of the 33 event scenes: each event's scene is its Leaderboard value + 7
/// (7-11 tutorials, 12-20 driftkhana, 21-30 drift, 31-34 mountain, 35-39 night).
/// </summary>
public enum KMScene
{
    /// <summary>
    /// Values run without gaps from 7 to 39. A board's scene is its Leaderboard value plus 7:
    /// Drift_Track_1 sits at index 14 of k_LeaderboardNames, and 14 + 7 = 21 gives
    /// W1DT01_Boardwalk_HubcapHill.
    /// </summary>
    Tut01_Boardwalk_Bowl = 7,
    Tut02_Boardwalk_AcaiLoop = 8,
    Tut03_Boardwalk_KebabWay = 9,
    Tut04_GooberTrack_PlazaPanic = 10,
    Tut05_GooberTrack_QuadSwerve = 11,
    W2DA01_GooberTrack_GooberHappyLoop = 12,
    W2DA02_GooberTrack_BonusBowl = 13,
    W3DA03_Watermelon_DoubleTrouble = 14,
    W3DA04_Watermelon_Paradise = 15,
    W4DA05_DestructionDerby_BanzaiDerby = 16,
    W4DA06_Waterdrop_MonteCarlo = 17,
    W5DA07_Twister_Favorelli = 18,
    W5DA08_Twister_RollingDutchmanLane = 19,
    W4DA09_DestructionDerby_NoPartyLikeARallyParty = 20,
    W1DT01_Boardwalk_HubcapHill = 21,
    W3DT02_Watermelon_Dome = 22,
    W3DT03_Watermelon_Stadium = 23,
    W2DT04_GooberTrack_TheLubeloo = 24,
    W1DT05_Boardwalk_TheGauntlet = 25,
    W2DT06_GooberTrack_PolePosition = 26,
    W4DT01_DestructionDerby_TitanTriad = 27,
    W4DT02_WaterdropTrack_DirtyDive = 28,
    W5DT01_Twister_OllieOutside = 29,
    W5DT02_Twister_KidMissoula = 30,
    W4MTNDT01_DestructionDerby_HaulMijiData = 31,
    W4MTNDT02_GoberSummit_Platform = 32,
    W5MTNDT03_Twister_BredaTimmerData = 33,
    W5MTNDT04_Twister_GuillermoPuenteData = 34,
    /// <summary>
    /// Night events have their own scenes: Hubcap Hill is scene 21 by day and scene 35 by night,
    /// even though both use the same display name.
    /// </summary>
    W1NDT01_Boardwalk_HubcapHill = 35,
    W2NDA01_GooberTrack_GooberHappyLoop = 36,
    W3NDT02_WatermelonTrack_WatermelonDome = 37,
    W4NDT01_DestructionDerby_TitanTriad = 38,
    W5NDT02_Twister_WaterDrop = 39
}
