/*
 * Sets mountain track position 3 and the Mountain_Drift_Track_4 leaderboard before the base Awake
 * saves the mountain drift mode.
 */
using UnityEngine;

public class MtnDriftTrack4MtnDriftLevelInitializer : MtnDriftLevelInitializer
{
  public MtnDriftTrack4MtnDriftLevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.MtnDriftTracksPosition = 3;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Mountain_Drift_Track_4);
    
    base.Awake();
  }
}
