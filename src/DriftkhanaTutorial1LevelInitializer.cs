/*
 * Sets tutorial position 3 and the Driftkhana_Tutorial_1 leaderboard, runs the base Awake, and
 * only then saves the tutorial game mode.
 */
using UnityEngine;

public class DriftkhanaTutorial1LevelInitializer : TutorialLevelInitializer
{
  public DriftkhanaTutorial1LevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.TutorialTracksPosition = 3;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Tutorial_1);
    
    base.Awake();
    
    SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Challenge.TUTORIAL);
  }
}
