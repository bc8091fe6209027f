/*
 * Sets drift track position 9 and the Drift_Track_10 leaderboard before the base Awake saves the
 * normal drift mode.
 */
using UnityEngine;

public class DriftTrack10DriftLevelInitializer : DriftLevelInitializer
{
  public DriftTrack10DriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.DriftTracksPosition = 9;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_10);
    
    base.Awake();
  }
}
