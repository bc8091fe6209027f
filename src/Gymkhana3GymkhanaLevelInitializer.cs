/*
 * Sets driftkhana track position 2 and the Driftkhana_Track_3 leaderboard before the base Awake
 * saves the gymkhana mode.
 */
using UnityEngine;

public class Gymkhana3GymkhanaLevelInitializer : GymkhanaLevelInitializer
{
  public Gymkhana3GymkhanaLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.GymkhanaTracksPosition = 2;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_3);
    
    base.Awake();
  }
}
