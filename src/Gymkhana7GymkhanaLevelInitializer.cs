/*
 * Sets driftkhana track position 6 and the Driftkhana_Track_7 leaderboard before the base Awake
 * saves the gymkhana mode.
 */
using UnityEngine;

public class Gymkhana7GymkhanaLevelInitializer : GymkhanaLevelInitializer
{
  public Gymkhana7GymkhanaLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.GymkhanaTracksPosition = 6;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_7);
    
    base.Awake();
  }
}
