/*
 * Sets night track position 2 and the Night_Drift_Track_3 leaderboard before the base Awake saves
 * the midnight drift mode.
 */
using UnityEngine;

public class NightDriftTrack3LevelInitializer : NightDriftLevelInitializer
{
  public NightDriftTrack3LevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.NightDriftTracksPosition = 2;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Night_Drift_Track_3);

    base.Awake();
  }
}
