/*
 * Sets driftkhana track position 3 and the Driftkhana_Track_4 leaderboard before the base Awake
 * saves the gymkhana mode.
 */
using UnityEngine;

public class Gymkhana4GymkhanaLevelInitializer : GymkhanaLevelInitializer
{
  public Gymkhana4GymkhanaLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.GymkhanaTracksPosition = 3;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_4);
    
    base.Awake();
  }
}
