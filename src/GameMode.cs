/// <summary>
/// Game mode saved as GAME_MODE (index into LevelData.Modes).
/// </summary>
public enum GameMode
{
    Driftkhana = 1
}
