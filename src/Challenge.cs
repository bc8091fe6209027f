/// <summary>
/// The kind of event, as saved in GAME_MODE (index into LevelData.Modes).
/// </summary>
public enum Challenge
{
    NORMAL_DRIFT = 0,
    GYMKHANA = 1,
    MOUNTAIN_DRIFT = 2,
    TUTORIAL = 3,
    TIMED_TUTORIAL = 4,
    MIDNIGHT_DRIFT = 5
}
