/*
 * Sets drift track position 8 and the Drift_Track_9 leaderboard before the base Awake saves the
 * normal drift mode.
 */
using UnityEngine;

public class DriftTrack9DriftLevelInitializer : DriftLevelInitializer
{
  public DriftTrack9DriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.DriftTracksPosition = 8; 
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_9);
    
    base.Awake();
  }
}
