/// <summary>
/// Holds the current level type in one static field that any code can read; SetState simply assigns
/// it.
/// </summary>
public class LevelTypeStates
{
  public static CURRENT_STATE currentState;
  public enum CURRENT_STATE
  {
    DRIFT,
    FREESTYLE,
    TUTORIAL,
    CHALLENGE
  }
  
  public static void SetState(CURRENT_STATE newState)
  {
    currentState = newState;
  }
}
