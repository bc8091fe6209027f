/*
 * Sets night track position 1 and the Night_Drift_Track_2 leaderboard before the base Awake saves
 * the midnight drift mode.
 */
using UnityEngine;

public class NightDriftTrack2LevelInitializer : NightDriftLevelInitializer
{
  public NightDriftTrack2LevelInitializer ()
  {
  }
  
  override public void Awake()
  {
    LevelData.NightDriftTracksPosition = 1;
    SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Night_Drift_Track_2);

    base.Awake();
  }
}
