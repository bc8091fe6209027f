/*
 * Base scoring for driving modes. Each frame Update measures the player's sideways speed and,
 * while the subclass's CheckCorrectDirection allows, turns drifting into combo points. Combo
 * points build up in currentDriftPoints and raise a multiplier; DriftExpired banks combo times
 * multiplier into totalPoints after a crash at a raised multiplier, six seconds without awarded
 * points, or game over, and then freezes scoring for a cooldown. onGameOver saves the personal
 * best, unlocks score achievements and uploads the score with replay data. A detected tampering
 * with the obscured score fields zeroes them and ends the event.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public abstract class PointsManager : Manager
{
	// Variables that are not strings should not be serialized. 
	
	public ObscuredInt currentPointsUpdate = 0;	//How many points are added each update
	public ObscuredInt totalPoints = 0;
	public ObscuredInt currentBonus = 0;
	public ObscuredInt currentDriftPoints = 0;

	public float timeSinceLastDrift = 0.0f;
	public CarDynamics playerCarDynamics;
	
	/// <summary>
	/// Combo multiplier, from 1 up to MAX_MULTIPLIER; set back to 1 whenever the combo is banked.
	/// </summary>
	protected ObscuredInt multiplier = 1;
	
    /// <summary>
    /// Per-level combo threshold; subclass constructors overwrite it after the base constructor has
    /// run.
    /// </summary>
    protected ObscuredInt NEXT_MULTIPLIER_THRESHOLD = 3000;
    /// <summary>
    /// Seconds built up since the last award; the award formula multiplies by it, so points scale
    /// with elapsed time instead of frame count.
    /// </summary>
    private float timeAccumulator = 0;

	public float currentDriftDuration = 0;
	public int numDrifts = 0;
	public int numSpinouts = 0;
	public bool spinningOut;

	protected const int MAX_MULTIPLIER = 99;
	protected const float TIME_FOR_POINTS_COOLDOWN_ON_EXPIRATION = 1.5f; // grace period before drift ever expires.
	protected float timeSinceLastProgressSound = 0.0f;
	/// <summary>
	/// Counts down from TIME_FOR_POINTS_COOLDOWN_ON_EXPIRATION after each DriftExpired; while above
	/// zero, Update skips all scoring.
	/// </summary>
	protected float timeSinceLastCrash = 0.0f;

	public abstract bool CheckCorrectDirection();

	public PointsManager()
	{
		// Reset runs before detection starts, so the score fields hold their defaults when the
		// callback is registered.
		Reset();

		ObscuredCheatingDetector.StartDetection(OnCheaterDetected);
		ObscuredCheatingDetector.Instance.keepAlive = false;
	}

	void OnCheaterDetected()
	{
		// Zeroes every score field so nothing survives into the results, then ends the event as
		// not finished.
		currentPointsUpdate = 0;
		currentDriftPoints = 0;
		totalPoints = 0;
		currentBonus = 0;
		multiplier = 1;

		GameEntryPoint.levelManager.GameOver(finishedEvent: false);
	}

	public virtual void AddPoints(int points)
    {
		if (points > 0)
		{
			currentDriftPoints += points;
			GameEntryPoint.levelManager.scoreHUD.AddPoints(points);
			ResetTimeSinceLastDrift();

			// Thresholds grow with the multiplier: at 2000 per level the combo must pass 2000 for
			// x2, 4000 for x3 and so on, and only one step is taken per call, so a large award can
			// leave the multiplier several levels behind.
			if (currentDriftPoints > multiplier * NEXT_MULTIPLIER_THRESHOLD && multiplier < MAX_MULTIPLIER)
			{
				multiplier++;
				// Sound when # lights up
				AudioSingleton.instance.PlaySoundEffect((int)Sound.MultiplierIncrease);

				// Checked on every increment, so each step at x15 or above requests the unlock
				// again.
				if (multiplier >= 15)
				{
					Platform.Get().UnlockAchievement(GameAchievementNames.MultiplierMaster);
				}
			}
		}
	}

	/// <summary>
	/// Crash  probably from the car controller
	/// </summary>
	public virtual void Crash()
    {
		// Play the crash sound here as well as from hitting the wall from the car controller
		if(currentDriftPoints > 0 && GetMultiplier() > 1)
		{
			// Play our own sound for fun
			AudioSingleton.instance.PlaySoundEffect(((int)Sound.MultiplierLost));
			// Banks the combo and starts the scoring cooldown; at multiplier 1 a crash leaves the
			// combo running.
			DriftExpired();
		}

		// Challenge tracking hears about every crash, whether or not a combo was banked.
		EventChallengeManager.Instance().NotifyCrashed();
	}

    public virtual void Update()
    {
		// If we have recently crashed we want to freeze points updates
		if(timeSinceLastCrash > 0.0f)
		{
			// While cooling down, no points, drift duration or spinout tracking happen, and
			// timeAccumulator stops growing.
			timeSinceLastCrash -= Time.deltaTime;
			return;
		}

		// When driving backwards is possible, forward velocities will be negative, 
		// and backwards velocities will be positive.
		Vector3 relVel = GameEntryPoint.levelManager.playerManager.playerRigidBody.transform.InverseTransformDirection(GameEntryPoint.levelManager.playerManager.playerRigidBody.velocity);

        // Cleared every frame so UpdateTimeSinceLastDrift below sees zero unless this frame
        // awarded points.
        currentPointsUpdate = 0;
		bool currentlyDrifting = false;

		if (CheckCorrectDirection())
		{
		    InitCarDynamics();     // initialize cardynamic
			// Needs forward local speed over 2 and all wheels grounded; a sideways speed over 11
			// then counts as drifting.
			if (relVel.z > 2f && playerCarDynamics.AllWheelsOnGround())
			{
				// sideways movement.
				currentlyDrifting = (Mathf.Abs(relVel.x) > 11);

				if (currentlyDrifting && timeAccumulator >= 0.016f)
				{
					// Example: sideways speed 15 with 0.02 s built up gives 5*15*0.02 = 1.5,
					// truncated to 1, times 10 = 10; results are multiples of 10, and the clamp
					// keeps them between 10 and 100.
					currentPointsUpdate = 10 * (int)(5f * Mathf.Abs(relVel.x * timeAccumulator));
					currentPointsUpdate = (int)Mathf.Clamp(currentPointsUpdate, 10, 100);

				    UpdateProgressAudio();
                    AddPoints(currentPointsUpdate);
					timeAccumulator = 0;
				}
				else
				{
					currentPointsUpdate = 0;
                }
			}
		}

		if (currentlyDrifting)
		{
		    // A drift is counted on its first drifting frame only, when the duration is still
		    // zero.
		    if (currentDriftDuration == 0)
		    {
		        numDrifts++;
		    }

		    currentDriftDuration += Time.deltaTime;
		}
		else
		{
		    currentDriftDuration = 0;
		}

		// Requested on every frame while a single drift lasts over 10 seconds.
		if (currentDriftDuration > 10.0)
		{
			Platform.Get().UnlockAchievement(GameAchievementNames.TheLongDrift);
        }

	    // Detect spinouts, for statistics
		CarController carController = GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponent<CarController>();
	    // A spinout is moving backwards faster than 5 while carController.reverse is false.
	    bool isCurrentlySpinningOut = relVel.z < -5 && carController.reverse == false;

		// Counted only when a spinout begins, so a long spin adds one.
		if (isCurrentlySpinningOut && !spinningOut)
	    {
            if (Debug.isDebugBuild) 
                Debug.Log("Spun out!");
            numSpinouts++;

            // From the fifth spinout on, the hint is triggered on each new one.
            if (numSpinouts > 4)
            {
                HintManager.instance.ActivateSpecialCircumstance(HintManager.HintSpecialType.Spinnouts);
            }
        }

        spinningOut = isCurrentlySpinningOut;

        // Grows outside drifts as well, so the first award after a pause uses a large accumulated
        // time and can reach the 100 cap.
        timeAccumulator += Time.deltaTime;
        UpdateTimeSinceLastDrift(Time.deltaTime);

        // After one second without awarded points, the pending-points text shakes each frame;
        // after six, the combo is banked.
        if (timeSinceLastDrift > 1.0f)
		{
		    if (currentDriftPoints > 0)
		    {
                GameEntryPoint.levelManager.scoreHUD.pointsToAddText
                    .GetComponent<ShakeText>().Shake(5f);
            }
        }

        if (timeSinceLastDrift > 6f && currentDriftPoints > 0)
		{
			DriftExpired();

            AudioSingleton.instance.PlaySoundEffect((int)Sound.MultiplierLost);
		}
	}

	/// <summary>
	/// Skipped during replay playback, so playback neither saves a record nor uploads. DriftExpired
	/// must come first so the open combo is already in totalPoints when the personal best and
	/// achievements read it.
	/// </summary>
	public virtual void onGameOver()
	{
        Debug.Log("PointsManager.onGameOver.");

        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
	    {
            Debug.Log("Skipping onGameOver because we're in playback mode.");
	        return;
        }

		DriftExpired();
		SetPersonalBest();

        int[] submitCarData = new int[1];
        // The only extra leaderboard data sent is the car constant.
        submitCarData[0] = PlayerManager.GetCarConstant();

		// awards
		if (totalPoints > 500000)
		{
			Platform.Get().UnlockAchievement(GameAchievementNames.GoodSkills);
		}
		if (totalPoints > 1000000)
		{
			Platform.Get().UnlockAchievement(GameAchievementNames.MadSkills);
		}
		if (totalPoints > 2000000)
		{
			Platform.Get().UnlockAchievement(GameAchievementNames.InsaneSkills);
		}

        byte[] replayData = ReplayManager.Instance().GetlastReplayDataCompressed();
        int replayDataLength = replayData != null ? replayData.Length : 0;

        if (Debug.isDebugBuild)
            Debug.Log("Submitting score to Leaderboard: " + GameEntryPoint.levelManager.leaderboardEnum + "--- Score: " + totalPoints + " car: " + submitCarData[0] + " replay bytes: " + replayDataLength);

        // Results arrive through the four callbacks: a score failure is shown as a game message,
        // and the other three forward only when a leaderboard screen already exists.
        Platform.Get().UploadScore(GameEntryPoint.levelManager.leaderboardEnum, totalPoints, submitCarData, replayData, OnScoreUploaded, ScoreUploadFailed, OnGhostUploaded, OnGhostUploadFailed);
	}

	private static void OnScoreUploaded(bool newBestScore)
	{
		if (LeaderboardScreenUpdater.Instance(spawnIfNeeded: false))
			LeaderboardScreenUpdater.Instance(spawnIfNeeded: true).OnScoreUploaded(newBestScore);
	}

	private static void ScoreUploadFailed(string error)
	{
		Debug.LogWarning("Couldn't upload score. Error: " + error);
		GameMessageDisplay.AddMessage("Couldn't upload score:\n" + error);
	}

	private static void OnGhostUploaded()
	{
		if (LeaderboardScreenUpdater.Instance(spawnIfNeeded: false))
			LeaderboardScreenUpdater.Instance(spawnIfNeeded: true).OnGhostUploaded();
	}

	private static void OnGhostUploadFailed(string error)
	{
		if (LeaderboardScreenUpdater.Instance(spawnIfNeeded: false))
			LeaderboardScreenUpdater.Instance(spawnIfNeeded: true).OnGhostUploadFailed(error);
	}

	/// <summary>
	/// Called by Update with the frame time; the idle timer grows only on frames that awarded no
	/// points, and an award resets it.
	/// </summary>
	public void UpdateTimeSinceLastDrift(float deltaTime)
	{
		if (currentPointsUpdate == 0)
		{
			timeSinceLastDrift += deltaTime;
		}
		else
		{
			ResetTimeSinceLastDrift();
		}
	}

	private void ResetTimeSinceLastDrift()
    {
		timeSinceLastDrift = 0.0f;
        GameEntryPoint.levelManager.scoreHUD.pointsToAddText.GetComponent<ShakeText>().Cancel();
    }

	/// <summary>
	/// Adds the unbanked combo at its current multiplier, e.g. 5000 banked plus 1200 combo at x3
	/// gives 8600.
	/// </summary>
	public int getTotalPointsIncludingCurrentCombo()
	{
		return totalPoints + currentDriftPoints * multiplier;
	}

	/// <summary>
	/// Points expired or amount time since tailight has exceeded WIPE_OUT_PENALTY_TIME
	/// </summary>
	public void DriftExpired()
    {
        Debug.Log("DRIFT EXPIRED " + currentDriftPoints * multiplier);
		// The combo is multiplied by the multiplier at this moment; with no combo, totalPoints is
		// unchanged but the cooldown and multiplier reset still apply.
		totalPoints += currentDriftPoints * multiplier;

		if (currentDriftPoints > 0)
		{
            GameEntryPoint.levelManager.scoreHUD.PointsExpired();
		}

		timeSinceLastCrash = TIME_FOR_POINTS_COOLDOWN_ON_EXPIRATION;
		currentDriftPoints = 0;
		timeSinceLastDrift = 0.0f;

		multiplier = 1;
	}

	public void UpdateProgressAudio()
	{
		timeSinceLastProgressSound += Time.deltaTime;
		if (timeSinceLastProgressSound > 0.12f)
		{
			timeSinceLastProgressSound = 0;
            AudioSingleton.instance.PlaySoundEffect((int)Sound.ProgressTone);
		}
	}

	public int GetMultiplier()
	{
		return multiplier;
	}

	/// <summary>
	/// This sets everything back to default (0) 
	/// </summary>
	public virtual void Reset()
	{
		// Leaves currentDriftPoints, timeSinceLastDrift and the drift and spinout statistics
		// untouched.
		currentPointsUpdate = 0;
		totalPoints = 0;
		currentBonus = 0;
		multiplier = 1;
		timeSinceLastCrash = timeSinceLastProgressSound = 0.0f;
		timeAccumulator = 0;
	}

	public void InitCarDynamics()
	{
		// Caches the lookup; Unity's bool conversion also treats a destroyed component as missing,
		// so it is fetched again then.
		if (!playerCarDynamics)
		{
			playerCarDynamics = GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponent<CarDynamics>();
		}
	}

	public virtual void SetPersonalBest()
	{
		string personalBestConstant = GetPersonalBestStringConstant();
		
		// GetPersonalBest returns the largest of current, stored and leaderboard scores, so this
		// passes only when totalPoints is the highest, ties included.
		if (totalPoints >= GetPersonalBest())
		{
			SaveGame.SetInt(personalBestConstant, totalPoints);

            byte[] data = ReplayManager.Instance().GetlastReplayDataCompressed();
            if (data != null)
		    {
		        Debug.Log("Write: " + Application.persistentDataPath + "/" +  personalBestConstant + "Replay.txt");
    		    // Written as Base64 text, one file per leaderboard key, replacing the replay of
    		    // the previous record.
    		    File.WriteAllText(Application.persistentDataPath + "/" +  personalBestConstant + "Replay.txt", Convert.ToBase64String(data));
            }

			SaveGame.Save();

			Debug.Log("PR saved***********************");
		}
	}

	public virtual int GetPersonalBest()
	{
		string personalBestConstant = GetPersonalBestStringConstant();
		
		// Leaderboard index 0 is used when none has been saved.
		Leaderboard selectedLeaderboard = (Leaderboard)SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 0);
		
    	int leaderboardBestScore = 0;
    	int currentScore = totalPoints;

    	// Instance(false) tests for an existing screen without spawning one; only then is its best
    	// score read.
    	if(LeaderboardScreenUpdater.Instance(spawnIfNeeded: false))
    	    leaderboardBestScore = LeaderboardScreenUpdater.Instance(spawnIfNeeded: true).GetBestScore(selectedLeaderboard);
        
        leaderboardBestScore = Mathf.Max(leaderboardBestScore, SaveGame.GetInt(personalBestConstant, 0));

    	int highestScore = Mathf.Max(currentScore, leaderboardBestScore);

    	if(highestScore > SaveGame.GetInt(personalBestConstant, 0))
    		SaveGame.SetInt(personalBestConstant, highestScore);
    	
    	if (highestScore > 0)
    		return highestScore;
    	else
    		return SaveGame.GetInt(personalBestConstant, 0);
	}

	public static string GetPersonalBestStringConstant()
	{
		Leaderboard selectedLeaderboard = (Leaderboard)SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 0);

		string leaderboardString = selectedLeaderboard.ToString(); // TimeAttack_Daily, TimeAttack_Weekly, etc...
		string personalBestConstant = leaderboardString + "_PB"; //TimeAttack_Daily_PB

		return personalBestConstant;
	}
}
