/*
 * Sets driftkhana track position 0 and the Driftkhana_Track_1 leaderboard before the base Awake
 * saves the gymkhana mode.
 */
using UnityEngine;

public class Gymkhana1GymkhanaLevelInitializer : GymkhanaLevelInitializer
{
  public Gymkhana1GymkhanaLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.GymkhanaTracksPosition = 0;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_1);
    
    base.Awake();
  }
}
