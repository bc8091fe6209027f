/*
 * Sets tutorial position 1 and the Drift_Tutorial_2 leaderboard, runs the base Awake, and only
 * then saves the timed tutorial mode.
 */
using UnityEngine;

public class Tutorial2LevelInitializer : TutorialLevelInitializer
{
  public Tutorial2LevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.TutorialTracksPosition = 1;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Tutorial_2);
    
    base.Awake();
    
    SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Challenge.TIMED_TUTORIAL);
  }
}
