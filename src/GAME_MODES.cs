/// <summary>
/// Game modes saved as GAME_MODE by the tutorial menu items (index into LevelData.Modes).
/// </summary>
public enum GAME_MODES
{
    DRIFT_CIRCUIT = 0,
    DRIFTKHANA = 1
}
