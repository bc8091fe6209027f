/// <summary>
/// Holds the current game phase in one static field that any code can read; SetState simply assigns
/// it.
/// </summary>
public class GameStates
{
  public static CURRENT_STATE currentState;
  
  public enum CURRENT_STATE
  {
    PREGAME,
    COUNTDOWN,
    RUNNING,
    PAUSED,
    GAME_OVER,
    REPLAY
  }
  
  public static void SetState(CURRENT_STATE newState)
  {
    currentState = newState;
  }
}
