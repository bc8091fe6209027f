/*
 * Sets night track position 0 and the Night_Drift_Track_1 leaderboard before the base Awake saves
 * the midnight drift mode.
 */
using UnityEngine;

public class NightDriftTrack1LevelInitializer : NightDriftLevelInitializer
{
  public NightDriftTrack1LevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.NightDriftTracksPosition = 0;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Night_Drift_Track_1);

    base.Awake();
  }
}
