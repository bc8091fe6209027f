/*
 * Builds the level manager at scene start from the saved game mode. Mode -1 only sets the tutorial
 * level type; any other mode is looked up in LevelData.Modes to choose a manager, a level type and
 * a play statistic. The static levelManager field is read by other classes to reach the HUD,
 * updated each frame and cleared on destroy.
 */
using UnityEngine;

public class GameEntryPoint : MonoBehaviour
{
  public static LevelManager levelManager;

  private void Start()
  {
    if (SaveGame.GetInt(PlayerPrefsConstants.GAME_MODE, 0) == -1)
    {
      print("---------------------Tutorial Level---------------------");
      Debug.Log("tutorialLevel");
      LevelTypeStates.SetState(LevelTypeStates.CURRENT_STATE.TUTORIAL);
      
    }
    else
    {
      // The saved mode integer is an index into LevelData.Modes; the resulting name, not the
      // number, decides the branch.
      string levelType = LevelData.Modes[SaveGame.GetInt(PlayerPrefsConstants.GAME_MODE, 0)];
      if (levelType == "Drift")
      {
        print("---------------------Drift Level---------------------");
        levelManager = new DriftLevelManager(false);
        LevelTypeStates.SetState(LevelTypeStates.CURRENT_STATE.DRIFT);
        // Play statistics are skipped during replay playback, so watching a replay does not count
        // as playing.
        if (ReplayManager.Instance().CurrentState != ReplayManager.ReplayState.Playback)
        {
          Platform.Get().IncrementStat(GameStatNames.DriftTracksPlayed, 1);
        }
      }
      else if (levelType == "Gymkhana")
      {
        print("---------------------Driftkhana Level---------------------");
        levelManager = new GymkhanaLevelManager(false, false);
        LevelTypeStates.SetState(LevelTypeStates.CURRENT_STATE.FREESTYLE);
        if (ReplayManager.Instance().CurrentState != ReplayManager.ReplayState.Playback)
        {
          Platform.Get().IncrementStat(GameStatNames.DriftkhanasPlayed, 1);
        }
      }
      else if (levelType == "Mountain")
      {
        print("---------------------Mountain Drift Level---------------------");
        levelManager = new DriftLevelManager(true);
        LevelTypeStates.SetState(LevelTypeStates.CURRENT_STATE.DRIFT);
        if (ReplayManager.Instance().CurrentState != ReplayManager.ReplayState.Playback)
        {
          Platform.Get().IncrementStat(GameStatNames.MtnLevelsPlayed, 1);
        }
      }
      else if (levelType == "Tutorial")
      {
        print("---------------------Tutorial Level---------------------");
        // Tutorial modes reuse the gymkhana manager with the tutorial time limit; the second flag
        // also ignores drift points.
        levelManager = new GymkhanaLevelManager(true, false);
        LevelTypeStates.SetState(LevelTypeStates.CURRENT_STATE.TUTORIAL);
      }
      else if (levelType == "TutorialNoDriftPoints")
      {
        print("---------------------Tutorial Level - No Drift Points---------------------");
        levelManager = new GymkhanaLevelManager(true, true);
        LevelTypeStates.SetState(LevelTypeStates.CURRENT_STATE.TUTORIAL);
      }
      else if (levelType == "NightEvent")
      {
        print("---------------------Night Event---------------------");
        // Night events run as a single-lap drift level, like mountain tracks, and record no
        // per-mode statistic.
        levelManager = new DriftLevelManager(true);
        LevelTypeStates.SetState(LevelTypeStates.CURRENT_STATE.DRIFT);
      }
      else
      {
        Debug.Log("MODE NOT FOUND");
      }
    }
    // Total levels played counts every non-playback start, including mode -1 and an unmatched mode
    // name.
    if (ReplayManager.Instance().CurrentState != ReplayManager.ReplayState.Playback)
    {
      Platform.Get().IncrementStat(GameStatNames.TotalLevelsPlayed, 1);
    }
  }

  private void Update()
  {
    // Mode -1 and an unmatched mode leave no level manager to update.
    if (levelManager != null)
      levelManager.Update();
  }

  private void OnDestroy()
  {
    // The field is static and outlives the scene, so clearing it keeps a stale manager from being
    // used before the next Start.
    levelManager = null;
  }
}
