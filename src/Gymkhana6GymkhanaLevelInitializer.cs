/*
 * Sets driftkhana track position 5 and the Driftkhana_Track_6 leaderboard before the base Awake
 * saves the gymkhana mode.
 */
using UnityEngine;

public class Gymkhana6GymkhanaLevelInitializer : GymkhanaLevelInitializer
{
  public Gymkhana6GymkhanaLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.GymkhanaTracksPosition = 5;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_6);
    
    base.Awake();
  }
}
