/*
 * Sets drift track position 3 and the Drift_Track_4 leaderboard before the base Awake saves the
 * normal drift mode.
 */
using UnityEngine;

public class DriftTrack4DriftLevelInitializer : DriftLevelInitializer
{
  public DriftTrack4DriftLevelInitializer ()
  {
  }

  override public void Awake()
  {
    LevelData.DriftTracksPosition = 3;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_4);
    
    base.Awake();
  }
}
