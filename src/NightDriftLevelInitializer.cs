/*
 * Saves midnight drift as the game mode, then runs the base Awake.
 */
using UnityEngine;

public class NightDriftLevelInitializer : LevelInitializer
{
  
  public NightDriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Challenge.MIDNIGHT_DRIFT);
    base.Awake();
  }
}
