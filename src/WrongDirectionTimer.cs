/*
 * Drives the wrong-direction warning HUD: Show reveals it and starts a six-second countdown that
 * Update ticks each frame, while Hide restores the full time. When the countdown reaches one
 * second or less during a running game, the event ends as unfinished.
 */
using UnityEngine;
using UnityEngine.UI;

public class WrongDirectionTimer
{
	private const float COUNTDOWN_TIME = 6.0f;
	private float currentCountdownTime;
	private bool isCountingDown;
	private GameObject WarningHud;
	private Text timerDisplay;

	public WrongDirectionTimer()
	{
        WarningHud = GameObject.Find("WarningGameHUD/Warning");
        timerDisplay = GameObject.Find("WarningGameHUD/Warning/WrongDirection/timer").GetComponent<Text>();
			
		WarningHud.SetActive(false);
		Reset();
	}

	/// <summary>
	/// Called from the warning all clear 
	/// </summary>
	public void Show()
	{
        Debug.Log("showing wrong direction timer");
        WarningHud.SetActive(true);
		isCountingDown = true;
	}

	public void Hide()
	{
        WarningHud.SetActive(false);
		// fail safe
		Reset();
	}

	/// <summary>
	/// Resets the timer so that in the next level it's fresh
	/// </summary>
	private void Reset()
	{
		isCountingDown = false;
		currentCountdownTime = COUNTDOWN_TIME;
	}


	public void Update()
	{
	    if (isCountingDown)
		{
			float prevTime = currentCountdownTime;
			currentCountdownTime -= Time.deltaTime;
            
            // Truncated for display, so 5.9 shows as 5.
            timerDisplay.text = "" + (int)currentCountdownTime;
            
			// A tick plays each time the whole-second part drops, e.g. from 5.01 to 4.99.
			if ((int)prevTime > (int)currentCountdownTime)
			{
				AudioSingleton.instance.PlaySoundEffect((int)Sound.CountdownTimer);
			}
		}
		else
		{
			WarningHud.SetActive(false);
		}

		// Also checked when not counting down, where Reset holds the time at 6; game over comes at
		// 1.0 s left, about five seconds after Show.
		if (currentCountdownTime <= 1.0f && GameStates.currentState == GameStates.CURRENT_STATE.RUNNING)
		{
			Debug.Log("---------------timer ran out: game over");
			GameEntryPoint.levelManager.GameOver(finishedEvent: false);
			Hide ();
            WarningHud.SetActive(false);
        }
    }
}
