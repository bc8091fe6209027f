/*
 * Sets drift track position 2 and the Drift_Track_3 leaderboard before the base Awake saves the
 * normal drift mode.
 */
using UnityEngine;

public class DriftTrack3DriftLevelInitializer : DriftLevelInitializer
{
  public DriftTrack3DriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.DriftTracksPosition = 2;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_3);
    
    base.Awake();
  }
}
