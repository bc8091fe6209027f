/*
 * Timed level manager for driftkhana and tutorial levels, with gymkhana scoring and a limit of 120
 * s, or 60 s for tutorials. Each frame it shows the remaining time on the HUD and adds running
 * time. It calls GameOver(true) once the limit is reached.
 */
using System;
using UnityEngine;

public class GymkhanaLevelManager : LevelManager
{
  public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat maxLevelDuration;
  public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat currentLevelDuration;
  private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat MAX_LEVEL_TIME_GYMKHANA = 120.0f;
  private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat MAX_LEVEL_TIME_TUTORIAL = 60.0f;

  public
    GymkhanaLevelManager (bool isTutorialEvent, bool ignoreDriftPoints)
  {
    pointsManager = new GymkhanaPointsManager();
    screenManager = new ScreenManager();
    currentLevelDuration = 0.0f;
    if (isTutorialEvent)
    {
      maxLevelDuration = MAX_LEVEL_TIME_TUTORIAL;
    }
    else
    {
      maxLevelDuration = MAX_LEVEL_TIME_GYMKHANA;
    }
    // ignoreDriftPoints is inherited and only assigned when true; otherwise it keeps its initial
    // value.
    if (ignoreDriftPoints)
    {
      this.ignoreDriftPoints = ignoreDriftPoints;
    }
  }

  public override void Update()
  {
    base.Update();
    UpdateTime();
    if (GameStates.currentState == GameStates.CURRENT_STATE.RUNNING)
    {
      // Time accumulates only in the running state, so pauses and the countdown do not use up the
      // limit.
      currentLevelDuration += Time.deltaTime;
      if (currentLevelDuration >= maxLevelDuration && GameStates.currentState != GameStates.CURRENT_STATE.GAME_OVER)
      {
        Debug.Log("game over");
        GameOver(true);
      }
    }
  }

  private void UpdateTime()
  {
    // Remaining time shown as m:ss, e.g. 120 − 45.5 = 74.5 s gives 1 minute 14 seconds, shown as
    // "1:14".
    TimeSpan t = TimeSpan.FromSeconds((maxLevelDuration - currentLevelDuration));
    string timeString = string.Format("{0:0}:{1:00}", t.Minutes, t.Seconds);
    timeString = timeString.PadLeft(timeString.Length);
    GameEntryPoint.levelManager.scoreHUD.UpdateLapsTimeText(string.Empty + timeString);
    GameEntryPoint.levelManager.scoreHUD.lapsAndTimeLabelText.text = Localization.getString("txt_time");
  }
}
