/*
 * Sets night track position 4 and the Night_Drift_Track_5 leaderboard before the base Awake saves
 * the midnight drift mode.
 */
using UnityEngine;

public class NightDriftTrack5LevelInitializer : NightDriftLevelInitializer
{
  public NightDriftTrack5LevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.NightDriftTracksPosition = 4;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Night_Drift_Track_5);

    base.Awake();
  }
}
