/*
 * Runs a spin mission zone in which the car has to slide hard while turning until it builds up a
 * full 360-degree rotation. Entering the trigger arms the zone unless its mission is already
 * unlocked. In the ACTIVE state, each OnTriggerStay call adds 1 to 2 degrees while a wheel slips
 * and the car moves fast, and the percentage is written to textDisplay. Reaching 360 records the
 * unlock with the world's mission manager, shows 100% and starts the inherited fade, which ends by
 * deactivating the zone. Leaving the trigger switches to FADING, where UpdateFading drains
 * progress over time, and a hard car collision wipes progress.
 */
using UnityEngine;
using System.Collections;


public class DonutMissionChecker : MissionChecker
{
	/// <summary>
	/// Zone states: OnTriggerEnter sets ACTIVE, OnTriggerExit sets FADING, UpdateFading returns to
	/// IDLE once progress reaches zero, and a finished spin ends in COMPLETE, which OnTriggerStay
	/// does nothing for.
	/// </summary>
	public enum CURRENT_STATE
	{
		IDLE,
		ACTIVE,
		FADING,
		COMPLETE
	}

	private CURRENT_STATE currentState;
	/// <summary>
	/// Seconds since the car left the trigger, counted up by UpdateFading; progress only starts
	/// draining once this passes 5.
	/// </summary>
	private float fadeWaitTime;
	/// <summary>
	/// Time since the last 5-degree drain step; it is reset after each step, so draining happens in
	/// half-second ticks.
	/// </summary>
	private float fadingDeltaTime;
	private float timeSinceLastProgressSound;
	private const float ONE_SPIN = 360f;

	/// <summary>
	/// The car's forward vector at the last counted step, which ComputeRotation compares against
	/// the current one.
	/// </summary>
	private Vector3 lastFwd;
	/// <summary>
	/// Accumulated degrees, not a real heading: it rises by 1 to 2 per counted step and falls by 5
	/// per drain step.
	/// </summary>
	private float curAngleY;
	public TextMesh textDisplay;
	private Axles axles;

	// Use this for initialization
	public override void Start()
	{
        // State and timers are reset before base.Start, which may deactivate the whole zone when
        // the mission is already unlocked.
        SetState(CURRENT_STATE.IDLE);
        fadingDeltaTime = 0;
        fadeWaitTime = 0;
        base.Start();

		timeSinceLastProgressSound = 0.0f;
    }

	void Update()
	{
		// Progress left behind drains while FADING.
		if (currentState == CURRENT_STATE.FADING)
		{
			UpdateFading();
		}
	}


    public void SetState(CURRENT_STATE newState)
    {
        currentState = newState;
    }

	public void UpdateActive (Collider other)
	{
        // The velocity is moved into the car's own frame, so x is sideways speed and z is forward
        // or backward speed.
        Vector3 localVelocity = WorldManager.playerManager.PlayerObject.transform.InverseTransformDirection
            (WorldManager.playerManager.PlayerObject.GetComponent<Rigidbody>().velocity);

        float absX = Mathf.Abs(localVelocity.x);
        float Z = localVelocity.z;

        // The player's Axles are fetched once and cached for later frames.
        if (axles == null && WorldManager.playerManager != null)
        {
            axles = WorldManager.playerManager.PlayerObject.GetComponent<Axles>();
        }

        bool isSliding = false;

		// A single wheel with slipVelo above 3 is enough to count as sliding.
		foreach (Wheel wheel in axles.allWheels)
		{
            if (wheel.slipVelo > 3f)
            {
                isSliding = true;
            }
        }

		// A sum of speed magnitudes, not a distance: a local velocity of (8, 0, 5) gives 13, which
		// passes the 12 threshold, while (5, 0, 5) gives 10 and adds nothing.
		float distanceCovered = Mathf.Abs(absX) + Mathf.Abs(Z);

        if (isSliding && distanceCovered > 12f)
		{
			// The angle has to be computed before lastFwd is overwritten, because ComputeRotation
			// measures against the previous forward vector.
			float deltaAngleY = ComputeRotation(other);
			lastFwd = other.transform.forward;

			curAngleY += deltaAngleY;
			UpdateProgressAudio(deltaAngleY );
			// On success hasCompletedOneSpin has already unlocked the mission and started the
			// fade. The angle then goes back to 0 and the state becomes COMPLETE, which
			// OnTriggerStay ignores, so no more degrees build up.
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

        // The percentage is truncated: 90 degrees shows 25% and 359 degrees shows 99%. It is
        // rewritten on every ACTIVE step but the finishing one, even when no degrees were added.
        textDisplay.text = "" + (int)(100 * (curAngleY / ONE_SPIN)) + "%";
	}
	public void UpdateFading()
	{
		if (fadeWaitTime > 5.0f)
		{
			fadingDeltaTime += Time.deltaTime;
			if (fadingDeltaTime > 0.50f)
			{
				// Drain example: 180 degrees takes 36 ticks of 0.5 s, about 18 s after the
				// 5-second wait.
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

	IEnumerator Wait(float duration)
	{
		yield return new WaitForSeconds(duration);
	}

	/// <summary>
	/// Throttle timer: it is cleared when an angle was added and more than 0.1 s has passed since
	/// it was last cleared; no sound is played from here.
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
    /// <summary>
    /// Only collisions with this zone's own collider count, and only when the relative speed is
    /// above 7.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
		if (collision.gameObject.CompareTag("Car"))
		{
			if (collision.relativeVelocity.magnitude > 7.0f)
			{
				Reset();
				Debug.Log("Donut Collision " + collision.relativeVelocity.magnitude);
			}
		}
    }
    /// <summary>
    /// Clears progress only; the current state is left unchanged.
    /// </summary>
    private void Reset()
	{
		curAngleY = 0;
		timeSinceLastProgressSound = 0f;
	}
	public override void OnTriggerEnter(Collider other)
	{
		// Zones whose mission is already unlocked never arm, and the ColliderWall child of the car
		// is filtered out.
		if (other.CompareTag("Car") && other.name != "ColliderWall" && !isThisMissionUnlocked())
		{
			currentState = CURRENT_STATE.ACTIVE;
		}
	}
	void OnTriggerStay(Collider other)
	{
		if (other.CompareTag("Car") && other.name != "ColliderWall")
		{
			switch(currentState)
			{
			case CURRENT_STATE.ACTIVE:
				UpdateActive(other);
				break;
			case CURRENT_STATE.COMPLETE:
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// A car exit, not its ColliderWall's, moves to FADING and restarts the 5-second wait before
	/// progress drains.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Car") && other.name != "ColliderWall")
        {
            SetState(CURRENT_STATE.FADING);
            fadeWaitTime = 0.0f;
            timeSinceLastProgressSound = 0.0f;
        }
    }

    /// <summary>
    /// Returns the angle between the current and previous forward vectors, clamped to 1–2 degrees.
    /// A full spin therefore needs between 180 and 360 counted physics steps, which is at least 3.6
    /// s at 50 steps per second.
    /// </summary>
    private float ComputeRotation(Collider other)
	{
        Vector3 newFwd = other.transform.forward;
        float deltaAngleY = Mathf.Abs(Vector3.Angle(newFwd, lastFwd));
        deltaAngleY = Mathf.Clamp(deltaAngleY, 1f, 2);
		return deltaAngleY;
	}

	/// <summary>
	/// Besides testing the threshold, this records the unlock, shows 100% and starts FadeOutText.
	/// It also sets IDLE, which the caller then overrides with COMPLETE.
	/// </summary>
	private bool hasCompletedOneSpin(float curAngleY)
	{
		if (curAngleY >= ONE_SPIN)
		{
			Debug.Log("One spin completed");

			UnlockingAction ();
			textDisplay.text = "100%";
			StartCoroutine (FadeOutText ());
			StartCoroutine (Wait (3.0f));
			SetState(CURRENT_STATE.IDLE);

			return true;
		}
		return false;
	}

    /// <summary>
    /// Plays sound effect 10, then passes MISSION_CONSTANT to the manager chosen by WORLD_CONSTANT
    /// (1–5); any other world number is only logged.
    /// </summary>
    public override void UnlockingAction()
    {
        AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_MISSION_COMPLETE);
        switch (WORLD_CONSTANT)
        {
            case 1:
                WorldManager.missionManager.world_1_MissionManager.UnlockDonutMission(MISSION_CONSTANT);
                break;
            case 2:
                WorldManager.missionManager.world_2_MissionManager.UnlockDonutMission(MISSION_CONSTANT);
                break;
            case 3:
                WorldManager.missionManager.world_3_MissionManager.UnlockDonutMission(MISSION_CONSTANT);
                break;
            case 4:
                WorldManager.missionManager.world_4_MissionManager.UnlockDonutMission(MISSION_CONSTANT);
                break;
            case 5:
                WorldManager.missionManager.world_5_MissionManager.UnlockDonutMission(MISSION_CONSTANT);
                break;
            default:
                Debug.Log("unknown WORLD_CONSTANT");
                break;
        }
    }

    /// <summary>
    /// An unknown world number returns false, so the mission counts as locked and its zone stays
    /// playable.
    /// </summary>
    public override bool isThisMissionUnlocked ()
	{
        switch (WORLD_CONSTANT)
        {
            case 1:
                return WorldManager.missionManager.world_1_MissionManager.isDonutMissionUnlocked(MISSION_CONSTANT);
            case 2:
                return WorldManager.missionManager.world_2_MissionManager.isDonutMissionUnlocked(MISSION_CONSTANT);
            case 3:
                return WorldManager.missionManager.world_3_MissionManager.isDonutMissionUnlocked(MISSION_CONSTANT);
            case 4:
                return WorldManager.missionManager.world_4_MissionManager.isDonutMissionUnlocked(MISSION_CONSTANT);
            case 5:
                return WorldManager.missionManager.world_5_MissionManager.isDonutMissionUnlocked(MISSION_CONSTANT);
            default:
                Debug.Log("unknown WORLD_CONSTANT");
                return false;
        }
    }
}
