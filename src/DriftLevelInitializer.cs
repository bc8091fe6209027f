/*
 * Saves normal drift as the game mode, then runs the base Awake.
 */
using UnityEngine;

public class DriftLevelInitializer : LevelInitializer
{
  public DriftLevelInitializer ()
  {
  }

  override public void Awake()
  {
    SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Challenge.NORMAL_DRIFT);
    base.Awake();
  }
}
