/*
 * Sets drift track position 6 and the Drift_Track_7 leaderboard before the base Awake saves the
 * normal drift mode.
 */
using UnityEngine;

public class DriftTrack7DriftLevelInitializer : DriftLevelInitializer
{
  public DriftTrack7DriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.DriftTracksPosition = 6;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_7);
    
    base.Awake();
  }
}
