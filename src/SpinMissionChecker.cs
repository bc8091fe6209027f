/*
 * Runs a spin mission zone in which sliding wheels build up degrees of rotation until a full 360
 * is reached. OnTriggerEnter arms the zone, and OnTriggerStay feeds UpdateActive while ACTIVE.
 * Each step with wheel slip adds 1 to 2 degrees and writes a percentage to textDisplay. At 360 the
 * spin is recorded with the world's mission manager and the inherited fade starts. The next
 * OnTriggerStay then calls UpdateComplete, which returns the zone to IDLE 3 s later. Leaving the
 * trigger sets FADING, where UpdateFading drains progress.
 */
using UnityEngine;
using System.Collections;

public class SpinMissionChecker : MissionChecker
{
	public enum CURRENT_STATE
	{
		IDLE,
		ACTIVE,
		FADING,
		COMPLETE
	}

	/// <summary>
	/// The field starts at IDLE, the enum's first value, because Start does not set it.
	/// </summary>
	private CURRENT_STATE currentState;
	private float fadeWaitTime;
	private float fadingDeltaTime;
	private float timeSinceLastProgressSound;
	private const float ONE_SPIN = 360f;
	/// <summary>
	/// Starts as the zero vector; the clamp in ComputeRotation still makes the first counted step
	/// add at least 1 degree.
	/// </summary>
	private Vector3 lastFwd;
	private float curAngleY;
	private bool waiting;
	private Axles axles;

	public TextMesh textDisplay;

	// Use this for initialization
	public override void Start()
	{
		// Only base setup runs here, so all counters start at their default of zero.
		base.Start();
	}

	void Update()
	{
		// Progress left behind drains while FADING.
		if (currentState == CURRENT_STATE.FADING)
		{
			UpdateFading();
		}
	}

	public void UpdateIdle()
	{
	}

public void UpdateActive (Collider other)
	{
		if (axles == null && WorldManager.playerManager != null)
		{
			axles = WorldManager.playerManager.PlayerObject.GetComponent<Axles>();
		}

		bool isSliding = false;
		// Any wheel with slipVelo above 2 counts. Unlike the donut zone, there is no speed
		// requirement.
		foreach (Wheel wheel in axles.allWheels)
		{
			if (wheel.slipVelo > 2f)
			{
				isSliding = true;
			}
		}

		if (isSliding == true)
		{
			float deltaAngleY = 0;
			// This has to run before lastFwd is updated, because it measures the turn since the
			// previous counted step.
			deltaAngleY = ComputeRotation(other);
			lastFwd = other.transform.forward;
			curAngleY += deltaAngleY;
			UpdateProgressAudio(deltaAngleY);
			// After completion the angle resets and the state becomes COMPLETE, so the next
			// OnTriggerStay runs UpdateComplete.
			if (hasCompletedOneSpin(curAngleY) == true)
			{
				curAngleY = 0f;
				SetState(CURRENT_STATE.COMPLETE);

				if (curAngleY < 0f)
				{
					Debug.Log("error: curAngleY < 0.0f");
				}
				return; // keeps the 100% shown
			}
        }

        // The truncated percentage is rewritten every ACTIVE step but the finishing one: 180 degrees shows 50%.
        textDisplay.text = "" + (int)(100 * (curAngleY / ONE_SPIN)) + "%";
    }

	public void UpdateFading()
	{
		if (fadeWaitTime > 5.0f)
		{
			fadingDeltaTime += Time.deltaTime;
			if (fadingDeltaTime > 0.50f)
			{
				// Each tick removes 5 degrees: 90 degrees empties in 18 ticks, about 9 s after the
				// initial 5-second wait.
				curAngleY -= 5.0f;
				if (curAngleY <= 0f)
				{
					curAngleY = 0;
					SetState(CURRENT_STATE.IDLE);
					Debug.Log("idle");
				}
				fadingDeltaTime = 0f;
				textDisplay.text = "" + (int)(100 *  (curAngleY / ONE_SPIN)) + "%";
			}
		}
		else
		{
			fadeWaitTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Moves the zone from COMPLETE back to IDLE 3 s after the first OnTriggerStay after a finished
	/// spin.
	/// </summary>
	public void UpdateComplete()
	{
		// Called on every stay while COMPLETE, so only the first call starts the wait.
		if (waiting)
		{
			return;
		}
		StartCoroutine(Wait(3.0f));
		Debug.Log("updating complete");
	}

	/// <summary>
	/// Only resets its timer when an angle was added and more than 0.1 s has passed; it makes no
	/// sound itself.
	/// </summary>
	public void UpdateProgressAudio(float newAngle)
	{
		timeSinceLastProgressSound += Time.deltaTime;
        if (newAngle > 0)
        {
            if (timeSinceLastProgressSound > 0.1f)
            {
                timeSinceLastProgressSound = 0f;
            }
        }
	}

	IEnumerator Wait(float duration)
	{
		waiting = true;
		yield return new WaitForSeconds(duration);
		waiting = false;
		// A car that entered again or left meanwhile keeps its new state.
		if (currentState == CURRENT_STATE.COMPLETE)
		{
			SetState(CURRENT_STATE.IDLE);
		}
	}

	/// <summary>
	/// Any collider entering sets ACTIVE, with no tag or unlock check; filtering for the car
	/// happens in OnTriggerStay.
	/// </summary>
	public override void OnTriggerEnter(Collider other)
	{
        currentState = CURRENT_STATE.ACTIVE;
    }

	void OnTriggerStay(Collider other)
	{
		if (other.CompareTag("Car") && other.name != "ColliderWall")
		{
			switch (currentState)
			{
			case CURRENT_STATE.ACTIVE:
				UpdateActive(other);
				break;
			case CURRENT_STATE.COMPLETE:
				UpdateComplete();
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// A car exit starts FADING and restarts the wait before draining; any other collider, the
	/// car's ColliderWall too, only logs.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
        if (other.CompareTag("Car") && other.name != "ColliderWall")
        {
            SetState(CURRENT_STATE.FADING);
            fadeWaitTime = 0.0f;
            timeSinceLastProgressSound = 0.0f;
        }
		else
		{
			Debug.Log("Non-Car object OnTriggerExit");
		}
    }

    /// <summary>
    /// The angle between the current and previous forward vectors is clamped to 1–2 degrees. A full
    /// spin therefore takes 180 to 360 counted physics steps.
    /// </summary>
    private float ComputeRotation(Collider other)
	{
        Vector3 newFwd = other.transform.forward;
        float deltaAngleY = Mathf.Abs(Vector3.Angle(newFwd, lastFwd));
        deltaAngleY = Mathf.Clamp(deltaAngleY, 1f, 2);
		return deltaAngleY;
	}

    /// <summary>
    /// Besides testing the threshold, this records the unlock, shows 100% and starts FadeOutText,
    /// which later deactivates the zone.
    /// </summary>
    private bool hasCompletedOneSpin(float curAngleY)
    {
        if (curAngleY >= ONE_SPIN)
        {
            Debug.Log("One spin completed");

            UnlockingAction();

            textDisplay.text = "100%";
            StartCoroutine(FadeOutText());
            return true;
        }
        return false;
    }

	public void SetState(CURRENT_STATE newState)
	{
		currentState = newState;
	}

    /// <summary>
    /// Plays the mission-complete sound and records the spin with the manager for WORLD_CONSTANT
    /// 1–5; other values are only logged.
    /// </summary>
    public override void UnlockingAction()
    {
        AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_MISSION_COMPLETE);
        switch (WORLD_CONSTANT)
        {
            case 1:
                WorldManager.missionManager.world_1_MissionManager.UnlockSpinMission(MISSION_CONSTANT);
                break;
            case 2:
                WorldManager.missionManager.world_2_MissionManager.UnlockSpinMission(MISSION_CONSTANT);
                break;
            case 3:
                WorldManager.missionManager.world_3_MissionManager.UnlockSpinMission(MISSION_CONSTANT);
                break;
            case 4:
                WorldManager.missionManager.world_4_MissionManager.UnlockSpinMission(MISSION_CONSTANT);
                break;
            case 5:
                WorldManager.missionManager.world_5_MissionManager.UnlockSpinMission(MISSION_CONSTANT);
                break;
            default:
                Debug.Log("unknown WORLD_CONSTANT");
                break;
        }
    }

    /// <summary>
    /// Returns false for an unknown world, so the mission counts as not done.
    /// </summary>
    public override bool isThisMissionUnlocked ()
	{
        switch (WORLD_CONSTANT)
        {
            case 1:
                return WorldManager.missionManager.world_1_MissionManager.isSpinMissionUnlocked(MISSION_CONSTANT);
            case 2:
                return WorldManager.missionManager.world_2_MissionManager.isSpinMissionUnlocked(MISSION_CONSTANT);
            case 3:
                return WorldManager.missionManager.world_3_MissionManager.isSpinMissionUnlocked(MISSION_CONSTANT);
            case 4:
                return WorldManager.missionManager.world_4_MissionManager.isSpinMissionUnlocked(MISSION_CONSTANT);
            case 5:
                return WorldManager.missionManager.world_5_MissionManager.isSpinMissionUnlocked(MISSION_CONSTANT);
            default:
                Debug.Log("unknown WORLD_CONSTANT");
                return false;
        }
    }
}
