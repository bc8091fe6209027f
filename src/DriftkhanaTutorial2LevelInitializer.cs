/*
 * Sets tutorial position 4 and the Driftkhana_Tutorial_2 leaderboard, runs the base Awake, and
 * only then saves the tutorial game mode.
 */
using UnityEngine;

public class DriftkhanaTutorial2LevelInitializer : TutorialLevelInitializer
{
  public DriftkhanaTutorial2LevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.TutorialTracksPosition = 4;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Tutorial_2);
    
    base.Awake();
    
    SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Challenge.TUTORIAL);
  }
}
