/*
 * Keeps one vibration controller for Rewired player 0's joysticks that persists across scenes.
 * Callers raise the requested left and right motor strengths during a frame, either directly or
 * through timed coroutines that repeat the request each frame. Update sends the highest requests,
 * scaled by VibrationStrength, to each stick that supports vibration, then resets them to zero, so
 * a motor runs only while something keeps asking. Pause stops every stick and cancels the
 * coroutines until UnPause or the next scene load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine.SceneManagement;

public class VibrationSingleton : MonoBehaviour
{
    private bool isPaused;
    private static VibrationSingleton _instance;
	[HideInInspector]
	public float VibrationStrength;

	private float LeftMotorStrength;
	private float RightMotorStrength;

	/// <summary>
	/// If Awake has not registered an instance yet, the getter finds one in the scene and sets it
	/// up the way Awake would. If the scene has none, _instance stays null and the next line
	/// throws.
	/// </summary>
	public static VibrationSingleton instance{
		get{
			if (_instance == null) {
				_instance = FindObjectOfType<VibrationSingleton>();
				DontDestroyOnLoad (_instance.gameObject);
				_instance.ResetMotorValues ();
				_instance.Init ();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The first instance registers itself and survives scene loads; any later copy, such as one in
	/// a newly loaded scene, destroys its whole GameObject.
	/// </summary>
	void Awake(){
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (this);
			ResetMotorValues ();
			Init ();
		} else {
			if (this != _instance) 
			{
				Destroy (this.gameObject);
			}
		}
		
	}

	public void Init(){
		// Turns the saved integer into a multiplier: the default 10 gives 1.0, and a saved 5 gives
		// 0.5.
		VibrationStrength = SaveGame.GetInt (PlayerPrefsConstants.GAME_SETTINGS_VIBRATION, 10) / 10.0f;
		print ("VibrationSingleton Initialized. VibrationStrength: " + VibrationStrength);
	}

	void Update(){
        if (!isPaused)
        {
            foreach (Joystick stick in ReInput.players.GetPlayer(0).controllers.Joysticks)
            {
                if (!stick.supportsVibration)
                    continue;

                stick.SetVibration(this.LeftMotorStrength * VibrationStrength, this.RightMotorStrength * VibrationStrength);
            }
            this.ResetMotorValues();
        }
        else {
            foreach (Joystick stick in ReInput.players.GetPlayer(0).controllers.Joysticks)
            {
                if (stick == null) continue;
                if (stick.supportsVibration){
                    stick.StopVibration();
                }
            }
        }
	}
	
	/// <summary>
	/// Keeps the largest request since the last reset, so overlapping effects don't weaken each
	/// other: requests of 0.3, 0.8 and 0.5 in one frame leave 0.8.
	/// </summary>
	public void SetLeftMotorStrength(float strength){
		if (strength > this.LeftMotorStrength) 
		{
			this.LeftMotorStrength = strength;
		}
	}
	
	public void SetRightMotorStrength(float strength){
		if (strength > this.RightMotorStrength) 
		{
			this.RightMotorStrength = strength;
		}
	}
	
	public void VibrateLeftMotor(float time, float strength){
		StartCoroutine (VibrateLeftMotorCoroutine (time, strength));
	}
	
	public void VibrateRightMotor(float time, float strength){
		StartCoroutine (VibrateRightMotorCoroutine (time, strength));
	}
	
	/// <summary>
	/// Repeats the request every frame for the given seconds, because Update zeroes the strengths
	/// after each send.
	/// </summary>
	IEnumerator VibrateLeftMotorCoroutine (float time, float strength){
		float timer = 0;
		
		while (timer < time){
			this.SetLeftMotorStrength(strength);
			yield return 0;
			timer += Time.deltaTime;
		}
	}
	
	IEnumerator VibrateRightMotorCoroutine (float time, float strength){
		float timer = 0;
		
		while (timer < time){
			this.SetRightMotorStrength(strength);
			yield return 0;
			timer += Time.deltaTime;
		}
	}
	
	IEnumerator IgnoreVibrationDuringLoading ()
	{
		float timer = 0f;
		
		while (timer < 3f){
			ResetMotorValues();
			yield return 0;
			timer += Time.deltaTime;
		}
	}
	
	public void ResetMotorValues(){
		this.LeftMotorStrength = this.RightMotorStrength = 0f;
	}

	void OnEnable ()
	{
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}
	
	void OnDisable ()
	{
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}
	
	void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode){
		isPaused = false;
	}
	
	void OnApplicationQuit(){
		ResetMotorValues ();
		ClearVibration ();
	}

	public void ClearVibration(){
        IList<Joystick> joysticks = ReInput.players.GetPlayer(0).controllers.Joysticks;
		for (int i = 0; i < joysticks.Count; i++) 
		{
			Joystick stick = joysticks[i];
            if ((stick==null) || (!stick.supportsVibration))
            {
                continue;
            }
            ResetMotorValues();
            stick.SetVibration(0, 0);
            stick.StopVibration();
		}
     
		// Also ends every timed vibration coroutine on this component, so no pending request
		// resumes after a pause or on quit.
		StopAllCoroutines ();
	}

    public void Pause()
    {
        isPaused = true;
        ClearVibration();
    }

    public void UnPause()
    {
        isPaused = false;
    }
}
