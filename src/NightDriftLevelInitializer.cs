using UnityEngine;

public class NightDriftLevelInitializer : LevelInitializer
{
  
  public NightDriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    // Mode 5 is written after subclasses set the track position and leaderboard.
    SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, 5);
    base.Awake();
  }
}
