/*
 * Checks that stat increments and achievement unlocks made through Platform.Get() show up in
 * SteamStandIn, and that they are kept across restarts. Before each test the constructor boots and
 * steps one frame. Each test then steps or runs the engine loop before reading values back, so
 * queued work is processed first. The last test also checks that values come back after
 * SteamStandIn.Reset and a restart.
 */
using Steamworks;
using UnityEngine;
using Xunit;

public class StatsTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a booted game with one
    /// frame stepped.
    /// </summary>
    public StatsTests()
    {
        Boot();
        EngineLoop.Step();
    }

    [Fact]
    public void IntAndFloatStatsReachSteam()
    {
        // Increments add up, so 2 + 1 gives 3, while the float stat is kept separately.
        Platform.Get().IncrementStat(GameStatNames.DonutCount, 2);
        Platform.Get().IncrementStat(GameStatNames.DonutCount, 1);
        Platform.Get().IncrementStat(GameStatNames.TimeAirborneInFreeRoam, 1.5f);
        EngineLoop.Step();

        Assert.Equal(3, SteamStandIn.GetStatInt(GameStatNames.DonutCount));
        Assert.Equal(1.5f, SteamStandIn.GetStatFloat(GameStatNames.TimeAirborneInFreeRoam));
    }

    [Fact]
    public void StatCrossingItsThresholdUnlocksTheAchievement()
    {
        // Four falls, each followed by a frame, stay below the threshold; the fifth unlocks
        // SakeBombs and leaves SpinDoctor locked.
        for (int i = 0; i < 4; i++)
        {
            Platform.Get().IncrementStat(GameStatNames.FellIntoWaterCount, 1);
            EngineLoop.Step();
        }
        Assert.False(SteamStandIn.IsAchievementUnlocked(GameAchievementNames.SakeBombs));

        Platform.Get().IncrementStat(GameStatNames.FellIntoWaterCount, 1);
        EngineLoop.Run(0.1f);

        Assert.True(SteamStandIn.IsAchievementUnlocked(GameAchievementNames.SakeBombs));
        Assert.False(SteamStandIn.IsAchievementUnlocked(GameAchievementNames.SpinDoctor));
    }

    [Fact]
    public void UnlockAchievementReachesSteam()
    {
        Platform.Get().UnlockAchievement(GameAchievementNames.GoodSkills);
        EngineLoop.Run(0.1f);

        Assert.True(SteamStandIn.IsAchievementUnlocked(GameAchievementNames.GoodSkills));
    }

    [Fact]
    public void StatsKeptBySteamAreLoadedAtStart()
    {
        // 4 stored before Restart plus 1 after gives 5, which crosses the same threshold, so
        // values loaded at start count toward achievements.
        Platform.Get().IncrementStat(GameStatNames.FellIntoWaterCount, 4);
        EngineLoop.Run(0.1f);
        Restart();
        EngineLoop.Step();

        Platform.Get().IncrementStat(GameStatNames.FellIntoWaterCount, 1);
        EngineLoop.Run(0.1f);

        Assert.Equal(5, SteamStandIn.GetStatInt(GameStatNames.FellIntoWaterCount));
        Assert.True(SteamStandIn.IsAchievementUnlocked(GameAchievementNames.SakeBombs));

        // The Steam client starts again too: what it held in memory is gone, the data folder stays.
        Platform.Get().IncrementStat(GameStatNames.TimeAirborneInFreeRoam, 1.5f);
        EngineLoop.Run(0.1f);
        SteamStandIn.Reset();
        Restart();
        EngineLoop.Step();
        Assert.Equal(5, SteamStandIn.GetStatInt(GameStatNames.FellIntoWaterCount));
        Assert.True(SteamStandIn.IsAchievementUnlocked(GameAchievementNames.SakeBombs));

        // Reloaded values keep counting: 5 + 1 = 6, and the 1.5 stored before the reset plus 1
        // gives 2.5.
        Platform.Get().IncrementStat(GameStatNames.FellIntoWaterCount, 1);
        Platform.Get().IncrementStat(GameStatNames.TimeAirborneInFreeRoam, 1f);
        EngineLoop.Run(0.1f);
        Assert.Equal(6, SteamStandIn.GetStatInt(GameStatNames.FellIntoWaterCount));
        Assert.Equal(2.5f, SteamStandIn.GetStatFloat(GameStatNames.TimeAirborneInFreeRoam));
    }
}
