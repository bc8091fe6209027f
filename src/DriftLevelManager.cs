/*
 * Drift level manager with drift scoring and a lap count: one lap for mountain tracks, three
 * otherwise. After the base update it writes the lap label and "current|total" text to the HUD
 * each frame.
 */
using UnityEngine;

public class DriftLevelManager : LevelManager
{
  public DriftLevelManager (bool isMtnDriftTrack)
  {
    pointsManager = new DriftPointsManager();
    screenManager = new ScreenManager();
    if (isMtnDriftTrack)
    {
      currentLap = 1;
      totalLaps = 1;
    }
    else
    {
      currentLap = 1;
      totalLaps = 3;
    }
  }

  public override void Update()
  {
    base.Update();
    GameEntryPoint.levelManager.scoreHUD.lapsAndTimeLabelText.text = Localization.getString("txt_lap1");

    GameEntryPoint.levelManager.scoreHUD.UpdateLapsTimeText(currentLap + "|" + totalLaps);
  }
}
