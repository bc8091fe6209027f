/*
 * Sets driftkhana track position 4 and the Driftkhana_Track_5 leaderboard before the base Awake
 * saves the gymkhana mode.
 */
using UnityEngine;

public class Gymkhana5GymkhanaLevelInitializer : GymkhanaLevelInitializer
{
  public Gymkhana5GymkhanaLevelInitializer ()
  {
  }
 
  override public void Awake()
  {
    LevelData.GymkhanaTracksPosition = 4;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_5);
    
    base.Awake();
  }
}
