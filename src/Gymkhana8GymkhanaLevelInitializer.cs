/*
 * Sets driftkhana track position 7 and the Driftkhana_Track_8 leaderboard before the base Awake
 * saves the gymkhana mode.
 */
using UnityEngine;

public class Gymkhana8GymkhanaLevelInitializer : GymkhanaLevelInitializer
{
  public Gymkhana8GymkhanaLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.GymkhanaTracksPosition = 7;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_8);
    
    base.Awake();
  }
}
