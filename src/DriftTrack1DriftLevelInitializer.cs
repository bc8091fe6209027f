/*
 * Sets drift track position 0 and the Drift_Track_1 leaderboard before the base Awake saves the
 * normal drift mode.
 */
using UnityEngine;

public class DriftTrack1DriftLevelInitializer : DriftLevelInitializer
{
  public DriftTrack1DriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.DriftTracksPosition = 0;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_1);
    
    base.Awake();
  }
}
