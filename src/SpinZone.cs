/*
 * Counts how far a car turns inside a trigger zone while its wheels slip, and fires a completion
 * at a full 360 degrees. Trigger callbacks drive the state machine: entering activates the zone,
 * staying runs UpdateActive or UpdateComplete by state, and leaving starts fading. Each slipping
 * step adds the clamped heading change to curAngleY, which the angle visualizer draws. Reaching
 * 360 calls the abstract OnSpinZoneCompleted and resets the angle, and fading slowly drains it
 * back to idle.
 */
using UnityEngine;
using System.Collections;

public abstract class SpinZone : GymkhanaObstacle {

    private const float ONE_SPIN = 360.0f;

    private Vector3 lastFwd;
    /// <summary>
    /// Accumulated turn in degrees; reset on completion and drained while fading.
    /// </summary>
    private float curAngleY = 0.0f;
    protected TextMesh scoreDisplay;
    public GameObject TargetGameObject;
    public GameObject CurrentAngleGameObject;

    private AngleVisualizer angleVisualizer;
    private Axles axles;

    public abstract void OnSpinZoneCompleted ();

	public override void Start () {
		base.Start ();
        POINTS = 3000;
        angleVisualizer = new AngleVisualizer(this.TargetGameObject, this.CurrentAngleGameObject, ONE_SPIN);
        SetState(GymkhanaObstacle.CURRENT_STATE.IDLE);
        fadingDeltaTime = 0.0f;
        fadeWaitTime = 0.0f;
        // The score text is a sibling named ScoreDisplay under this zone's parent, and the next
        // line sets its alpha to zero so it starts hidden.
        scoreDisplay = this.transform.parent.Find("ScoreDisplay").GetComponent<TextMesh>();
        scoreDisplay.GetComponent<Renderer>().material.color = new Color(scoreDisplay.GetComponent<Renderer>().material.color.r,scoreDisplay.GetComponent<Renderer>().material.color.g,scoreDisplay.GetComponent<Renderer>().material.color.b,0);
        if (GameEntryPoint.levelManager != null) {
            axles = GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponent<Axles>();
        }
	}

	public override void Update () {
		base.Update ();
	}

	public override void UpdateIdle () {
	}

    public override void UpdateActive(Collider other)
    {
        if(axles == null && GameEntryPoint.levelManager != null)
        {
            axles = GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponent<Axles>();
        }
        
        bool isBurningRubber = false;
        // One wheel with slip velocity above 2 is enough; without slip the angle is unchanged but
        // still redrawn.
        foreach(Wheel w in axles.allWheels)
        {
            if(w.slipVelo > 2.0f)
            {
                isBurningRubber = true;
            }
        }

        if(isBurningRubber)
        {
            float deltaAngle = 0f;
            // lastFwd moves only on slipping steps, so turning done with grip lands in the next
            // slipping step, where the clamp caps it.
            deltaAngle = ComputeRotation(other);
            lastFwd = other.transform.forward;
            curAngleY += deltaAngle;
            
            UpdateProgressAudio(deltaAngle);

            if (hasCompletedOneSpin(curAngleY))
            {
                curAngleY = 0.0f;
                SetState(GymkhanaObstacle.CURRENT_STATE.COMPLETE);
            }
        }

        angleVisualizer.Update(curAngleY);
    }

	public override void UpdateFading() {
		// Waits 5 seconds after the car leaves, then removes 5 degrees every 0.5 seconds; from 180
		// degrees that is 36 steps, about 18 seconds, before IDLE.
		if(fadeWaitTime > 5.0f){
			fadingDeltaTime += Time.deltaTime;
			if(fadingDeltaTime > 0.5f){
				curAngleY -= 5.0f;

				if(curAngleY <= 0.0f)
				{
					curAngleY = 0.0f;
					SetState(GymkhanaObstacle.CURRENT_STATE.IDLE);
					Debug.Log ("idle");
				}

				fadingDeltaTime = 0.0f;
				angleVisualizer.Update(curAngleY);
			}
		}
		else{
			fadeWaitTime += Time.deltaTime;
		}
	}

	public override void UpdateComplete () {
		SetState(GymkhanaObstacle.CURRENT_STATE.IDLE);
		Debug.Log("updating complete");
		StartCoroutine(CooldownWithText());
	}

    public override void UpdateProgressAudio(float newAngle)
    {
        timeSinceLastProgressSound += Time.deltaTime;
        // Plays the spinning sound at most once per 0.1 seconds of accumulated frame time.
        if (newAngle > 0.0f && timeSinceLastProgressSound > 0.1f)
        {
            timeSinceLastProgressSound = 0;
            AudioSingleton.instance.PlaySoundEffect(AudioSingleton.SOUND_FX.Spinning);
        }
    }

	IEnumerator Wait(float duration) {
		yield return new WaitForSeconds(duration);
	}

	void OnTriggerEnter(Collider other){
        // Entering during cooldown is ignored, and the collider named ColliderWall never counts as
        // the car.
        if(currentState != GymkhanaObstacle.CURRENT_STATE.COOLDOWN)
        {
            if (other.CompareTag("Car") && other.name != "ColliderWall")
            {
                currentState = GymkhanaObstacle.CURRENT_STATE.ACTIVE;
            }
        }
	}

	void OnTriggerStay(Collider other){
        if (other.CompareTag("Car") && other.name != "ColliderWall")
        {
            // Only ACTIVE and COMPLETE do work here; COMPLETE is reached on the step that finishes
            // a spin, so UpdateComplete runs on the next stay.
            switch(this.currentState)
            {
                case GymkhanaObstacle.CURRENT_STATE.ACTIVE:
                    if (other.CompareTag("Car") && other.name != "ColliderWall")
                    {
                        this.UpdateActive(other);
                    }
                    break;
                case GymkhanaObstacle.CURRENT_STATE.COMPLETE:
                    this.UpdateComplete();
                    break;
                default:
                    break;
            }
        }
	}

	void OnTriggerExit(Collider other){
        if (other.CompareTag("Car") && other.name != "ColliderWall")
        {
            // Leaving outside cooldown restarts the 5-second fade wait and the sound throttle.
            if (this.currentState != GymkhanaObstacle.CURRENT_STATE.COOLDOWN)
            {
                SetState(GymkhanaObstacle.CURRENT_STATE.FADING);
                fadeWaitTime = 0f;
				timeSinceLastProgressSound = 0;
            }
        }
	}

    private float ComputeRotation(Collider other)
    {
        Vector3 fwd = other.transform.forward;
        // Vector3.Angle returns 0 to 180 degrees, so turning either way adds.
        float deltaAngle = Mathf.Abs(Vector3.Angle(fwd, lastFwd));
        // Each slipping step adds 1 to 2 degrees, so a full spin needs at least 180 slipping
        // steps.
        deltaAngle = Mathf.Clamp(deltaAngle, 1.0f, 2.0f);
        return deltaAngle;
    }

    private bool hasCompletedOneSpin(float curAngleY)
    {
        // The award and collection sound fire here; the caller resets the angle and sets COMPLETE.
        if (curAngleY >= ONE_SPIN)
        {
            OnSpinZoneCompleted();
            AudioSingleton.instance.PlaySoundEffect(AudioSingleton.SOUND_FX.Obstacle_SpinZoneCollection);
            return true;
        }
        return false;
    }
}
