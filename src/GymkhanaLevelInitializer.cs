/*
 * Saves gymkhana as the game mode, then runs the base Awake.
 */
using UnityEngine;

public class GymkhanaLevelInitializer : LevelInitializer
{
  public GymkhanaLevelInitializer ()
  {
  }

  override public void Awake()
  {
    SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Challenge.GYMKHANA);
    base.Awake();
  }
}
