/*
 * Sets drift track position 1 and the Drift_Track_2 leaderboard before the base Awake saves the
 * normal drift mode.
 */
using UnityEngine;

public class DriftTrack2DriftLevelInitializer : DriftLevelInitializer
{
  public DriftTrack2DriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.DriftTracksPosition = 1;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_2);

    base.Awake();
  }
}
