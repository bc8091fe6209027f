/*
 * Sets drift track position 5 and the Drift_Track_6 leaderboard before the base Awake saves the
 * normal drift mode.
 */
using UnityEngine;

public class DriftTrack6DriftLevelInitializer : DriftLevelInitializer
{
  public DriftTrack6DriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.DriftTracksPosition = 5;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_6);
    
    base.Awake();
  }
}
