/*
 * Sets tutorial position 0 and the Drift_Tutorial_1 leaderboard, runs the base Awake, and only
 * then saves the tutorial game mode.
 */
using UnityEngine;

public class Tutorial1LevelInitializer : TutorialLevelInitializer
{
  public Tutorial1LevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.TutorialTracksPosition = 0;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Tutorial_1);
        
    base.Awake();
    
    SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Challenge.TUTORIAL);
  }
}
