/*
 * Polls pause and restart input each time Update is called. Escape or the Start button toggles the
 * pause overlay while running or paused. The Restart button reloads the active scene in any state.
 */
using UnityEngine;
using Rewired;

public class GUI_InputManager
{
  public GUI_InputManager()
  {
  }

  public void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape) || ReInput.players.GetPlayer(0).GetButtonDown("Start"))
    {
      // Pre-game and countdown ignore pause; other states such as game over or replay match
      // neither inner branch and do nothing.
      if (GameStates.currentState != GameStates.CURRENT_STATE.PREGAME &&
          GameStates.currentState != GameStates.CURRENT_STATE.COUNTDOWN)
      {
        if (GameStates.currentState == GameStates.CURRENT_STATE.RUNNING)
        {
          GameObject.Find("LevelPauseOverlay").GetComponent<LevelPauseScreen>().Toggle();
        }
        else if (GameStates.currentState == GameStates.CURRENT_STATE.PAUSED)
        {
          GameObject.Find("LevelPauseOverlay").GetComponent<LevelPauseScreen>().Toggle();
        }
      }
    }
    if(ReInput.players.GetPlayer(0).GetButtonDown("Restart"))
    {
      // Resets the time scale and vibration pause before reloading, so the reloaded scene does not
      // start from a paused state.
      Time.timeScale = 1;
      VibrationSingleton.instance.UnPause();
      PreGameScreen.IsReloadingEventScene = true;
      ReplayManager.Instance().NotifyEventEnded(false);
      AutoFade.LoadLevel(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex , .1f, 1f, Color.white);
    }
  }
}
