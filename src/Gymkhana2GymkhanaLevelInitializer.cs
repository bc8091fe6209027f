/*
 * Sets driftkhana track position 1 and the Driftkhana_Track_2 leaderboard before the base Awake
 * saves the gymkhana mode.
 */
using UnityEngine;

public class Gymkhana2GymkhanaLevelInitializer : GymkhanaLevelInitializer
{
  public Gymkhana2GymkhanaLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.GymkhanaTracksPosition = 1;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_2);
    
    base.Awake();
  }
}
