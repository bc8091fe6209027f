/*
 * Sets mountain track position 1 and the Mountain_Drift_Track_2 leaderboard before the base Awake
 * saves the mountain drift mode.
 */
using UnityEngine;

public class MtnDriftTrack2MtnDriftLevelInitializer : MtnDriftLevelInitializer
{
  public MtnDriftTrack2MtnDriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.MtnDriftTracksPosition = 1;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Mountain_Drift_Track_2);

    base.Awake();
  }
}
