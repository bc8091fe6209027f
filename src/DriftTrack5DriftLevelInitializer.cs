/*
 * Sets drift track position 4 and the Drift_Track_5 leaderboard before the base Awake saves the
 * normal drift mode.
 */
using UnityEngine;

public class DriftTrack5DriftLevelInitializer : DriftLevelInitializer
{
  public DriftTrack5DriftLevelInitializer ()
  {
  }

  override public void Awake()
  {
    LevelData.DriftTracksPosition = 4;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_5);
    
    base.Awake();
  }
}
