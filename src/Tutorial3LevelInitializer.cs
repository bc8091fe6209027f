/*
 * Sets tutorial position 2 and the Drift_Tutorial_3 leaderboard, runs the base Awake, and only
 * then saves the timed tutorial mode.
 */
using UnityEngine;

public class Tutorial3LevelInitializer : TutorialLevelInitializer
{
  public Tutorial3LevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.TutorialTracksPosition = 2;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Tutorial_3);
    
    base.Awake();
    
    SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Challenge.TIMED_TUTORIAL);
  }
}
