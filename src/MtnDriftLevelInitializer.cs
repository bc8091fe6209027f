/*
 * Saves mountain drift as the game mode, then runs the base Awake.
 */
using UnityEngine;

public class MtnDriftLevelInitializer : LevelInitializer
{

  public MtnDriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Challenge.MOUNTAIN_DRIFT);
    base.Awake();
  }
}
