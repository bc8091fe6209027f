/*
 * Sets mountain track position 2 and the Mountain_Drift_Track_3 leaderboard before the base Awake
 * saves the mountain drift mode.
 */
using UnityEngine;

public class MtnDriftTrack3MtnDriftLevelInitializer : MtnDriftLevelInitializer
{
  public MtnDriftTrack3MtnDriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.MtnDriftTracksPosition = 2;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Mountain_Drift_Track_3);

    base.Awake();
  }
}
