/*
 * Sets driftkhana track position 8 and the Driftkhana_Track_9 leaderboard before the base Awake
 * saves the gymkhana mode.
 */
using UnityEngine;

public class Gymkhana9GymkhanaLevelInitializer : GymkhanaLevelInitializer
{
  public Gymkhana9GymkhanaLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.GymkhanaTracksPosition = 8;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_9);
    
    base.Awake();
  }
}
