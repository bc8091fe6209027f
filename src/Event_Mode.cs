/// <summary>
/// Game modes an overworld event trigger saves as GAME_MODE (index into LevelData.Modes).
/// </summary>
public enum Event_Mode
{
    EVENT_DRIFT = 0,
    EVENT_GYMKHANA = 1,
    EVENT_TUTORIALS = 3
}
