/*
 * Sets night track position 3 and the Night_Drift_Track_4 leaderboard before the base Awake saves
 * the midnight drift mode.
 */
using UnityEngine;

public class NightDriftTrack4LevelInitializer : NightDriftLevelInitializer
{
  public NightDriftTrack4LevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.NightDriftTracksPosition = 3;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Night_Drift_Track_4);
    
    base.Awake();
  }
}
