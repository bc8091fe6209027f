/*
 * Sets mountain track position 0 and the Mountain_Drift_Track_1 leaderboard before the base Awake
 * saves the mountain drift mode.
 */
using UnityEngine;

public class MtnDriftTrack1MtnDriftLevelInitializer : MtnDriftLevelInitializer
{
  public MtnDriftTrack1MtnDriftLevelInitializer ()
  {
  }

  override public void Awake()
  {
    LevelData.MtnDriftTracksPosition = 0;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Mountain_Drift_Track_1);

    base.Awake();
  }
}
