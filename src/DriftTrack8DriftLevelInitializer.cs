/*
 * Sets drift track position 7 and the Drift_Track_8 leaderboard before the base Awake saves the
 * normal drift mode.
 */
using UnityEngine;

public class DriftTrack8DriftLevelInitializer : DriftLevelInitializer
{
  public DriftTrack8DriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.DriftTracksPosition = 7;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_8);
    
    base.Awake();
  }
}
