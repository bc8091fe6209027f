using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

//controls for the in-game pause screen
public class LevelPauseScreen : MonoBehaviour
{
	private Canvas PauseScreen;
	private Text GameModeText, LevelTypeText;
	private GameObject FirstSelectedObject;
	private PauseAnimation pauseScreenAnimation;

	private bool isActive;
	private float timeOut;
	private const float TIME_OUT_TIME = 0.45f;

	//get a reference to all the components that need to be toggled
	void Start()
	{
		PauseScreen = transform.GetComponentInChildren<Canvas>();
		pauseScreenAnimation = transform.GetComponent<PauseAnimation>();
		pauseScreenAnimation.Init();
		InitText();
		FirstSelectedObject = transform.Find("Canvas/SafeRegionScale/Screens/Continue").gameObject;
		PauseScreen.gameObject.SetActive(false);
		isActive = false;
		timeOut = 0;
		ControlSchemeManager.EnableDefaultMap(true);
		ControlSchemeManager.EnableUIMap(true);
		CheatManager.ResetPauseScreenCheats();
	}

	private void InitText()
	{
		GameModeText = transform.Find("Canvas/SafeRegionScale/LevelInfo/GameModeLabel").GetComponent<Text>();
		LevelTypeText = transform.Find("Canvas/SafeRegionScale/LevelInfo/LevelLabel").GetComponent<Text>();
	}

	void Update () 
	{
		timeOut += Time.unscaledDeltaTime;

		if (!isActive)
		{
			pauseScreenAnimation.DisableAudioFilter();
		} else 
        {
            CheatManager.UpdatePauseScreenCheats();
        }
	}

	private void ResetTimeOutTime()
	{
		timeOut = 0f;
	}

	//pause the game
	public IEnumerator Show()
	{
		if (!isActive && timeOut > TIME_OUT_TIME)
		{
			Debug.Log("SHOWING THE PAUSE SCREEN!");
            GameEntryPoint.levelManager.screenManager.pregameScreen.eventChallengeDisplayer.Refresh( true );
			ResetTimeOutTime();
			Input.ResetInputAxes();
			VibrationSingleton.instance.Pause();

			ControlSchemeManager.EnableDefaultMap(false);
			ControlSchemeManager.EnableUIMap(true);
			GameStates.SetState(GameStates.CURRENT_STATE.PAUSED);
			PauseScreen.gameObject.SetActive(true);
			EventSystem.current.SetSelectedGameObject(FirstSelectedObject, null);
			isActive = true;


			yield return StartCoroutine(pauseScreenAnimation.Show());

			Time.timeScale = 0.001f;
		}
	}

	//hide the pause screen
	public IEnumerator Hide()
	{
		if (isActive && timeOut > TIME_OUT_TIME)
		{
			ResetTimeOutTime();
			ResetSelectedObject();
			
			yield return StartCoroutine(pauseScreenAnimation.Hide());

			GameStates.SetState(GameStates.CURRENT_STATE.RUNNING);
			PauseScreen.gameObject.SetActive(false);
			ControlSchemeManager.EnableDefaultMap(true);
			pauseScreenAnimation.DisableBlur();
			Time.timeScale = 1f;
			isActive = false;
		}
	}

	public void SetText( string GameModeLabel, string LevelLabel )
	{
		if ( GameModeText == null || LevelTypeText == null )
		{
			InitText();
		}
		GameModeText.text = GameModeLabel;
		LevelTypeText.text = LevelLabel;
	}

	public void Toggle()
	{
		// Within the time-out the running show or hide is left to finish, as the new one would not start.
		if (timeOut > TIME_OUT_TIME)
			StopAllCoroutines();
		if (isActive)
		{
			StartCoroutine(Hide());
		} else
		{
			StartCoroutine(Show());
		}
	}


	public void Continue()
	{
		StartCoroutine(Hide());
		VibrationSingleton.instance.UnPause();
	}

	//restart the level
	public void Restart()
	{
		Time.timeScale = 1f;//kinda hackish right now, but this is to make sure we do not call Time.timescale 1f as one of the last lines
		VibrationSingleton.instance.UnPause();
		PreGameScreen.IsReloadingEventScene = true;
		ReplayManager.Instance().NotifyEventEnded( false );
		AutoFade.LoadLevel( SceneManager.GetActiveScene().buildIndex, 0.1f, 1f, Color.white );
	}

	public void Finish()
	{
		print("clicked finish");
		GameEntryPoint.levelManager.GameOver( false );
		pauseScreenAnimation.DisableAudioFilter();
		PauseScreen.gameObject.SetActive( false );
		VibrationSingleton.instance.ClearVibration();
		VibrationSingleton.instance.UnPause();
		isActive = false;
	}

	//when back buttton is pressed, reset the UI event system to prevent exceptions from being thrown
	private void ResetSelectedObject()	
	{
		EventSystem.current.SetSelectedGameObject(FirstSelectedObject, null);
	}
}
