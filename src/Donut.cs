/*
 * Counts one full spin of the car inside a trigger zone. In ACTIVE, each physics step where any
 * wheel slips and the car's local speed is high enough adds the change in facing, clamped to 1 to
 * 2 degrees. At 360 degrees the subclass is told, a bell plays and the state becomes COMPLETE,
 * which starts the cooldown with text. Leaving switches to FADING, which drains the angle back to
 * zero and then returns to IDLE; a hard collision clears the angle.
 */
using UnityEngine;

public abstract class Donut : GymkhanaObstacle {

	private const float ONE_SPIN = 360.0f;

	private Vector3 lastFwd;
	private float curAngleY;

	private Axles axles;
	
	protected TextMesh scoreDisplay;

	public GameObject TargetGameObject;
	public GameObject CurrentAngleGameObject;
	private AngleVisualizer angleVisualizer;

    public abstract void OnDonutCompleted();
	
	// Use this for initialization
	public override void Start () {
        base.Start();
        // This overrides the base POINTS default after base.Start has run.
        POINTS = 5000;
        angleVisualizer = new AngleVisualizer(TargetGameObject, CurrentAngleGameObject, ONE_SPIN);
        timeSinceLastProgressSound = 0.0f;
		// A sibling named ScoreDisplay must exist under the same parent; the next line hides it by
		// keeping its colour and setting alpha to 0.
		scoreDisplay = transform.parent.Find ("ScoreDisplay").GetComponent<TextMesh>();
		scoreDisplay.GetComponent<Renderer>().material.color = new Color(scoreDisplay.GetComponent<Renderer>().material.color.r, scoreDisplay.GetComponent<Renderer>().material.color.g, scoreDisplay.GetComponent<Renderer>().material.color.b, 0.0f);
	}
	
	// Update is called once per frame
	public override void Update () {
        base.Update();
	}

    public override void UpdateIdle()
    {
    }
    public override void UpdateActive(Collider other)
    {
        Vector3 localVelocity = Vector3.zero;

        if (GameEntryPoint.levelManager != null)
        {
            localVelocity = GameEntryPoint.levelManager.playerManager.PlayerObject.transform.InverseTransformDirection(
                GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponent<Rigidbody>().velocity);
        }

        float wheelX = Mathf.Abs(localVelocity.x);
        float wheelZ = (localVelocity.z);

        if (axles == null && GameEntryPoint.levelManager != null)
        {
            axles = GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponent<Axles>();
        }
        bool isSlipping = false;
        foreach (Wheel wheel in axles.allWheels)
        {
            if (wheel.slipVelo > 3.0f)
            {
                isSlipping = true;
            }
        }

        // This is the sum of absolute local components, not true speed: sideways 8 and backwards 5
        // give 13, which is above 12.
        float velDist = Mathf.Abs(wheelX) + Mathf.Abs(wheelZ);
        if (isSlipping && velDist > 12.0f)
        {
            float newAngle = ComputeRotation(other);
            // lastFwd updates only on qualifying steps, so the next measured angle spans any
            // skipped steps, though the clamp still caps it at 2.
            lastFwd = other.transform.forward;
            curAngleY += newAngle;


            if (hasCompletedOneSpin(curAngleY))
            {
                curAngleY = 0.0f;
                SetState(CURRENT_STATE.COMPLETE);
                if (curAngleY < 0.0f)
                {
                    Debug.Log("error: curAngleY < 0.0f");
                }
            }

        }
        
        angleVisualizer.Update(curAngleY);
    }
	    
	public override void UpdateFading(){
        // Fading waits 5 seconds after exit, then removes 5 degrees every half second; from 180
        // degrees that takes 36 steps, about 18 seconds.
        if (fadeWaitTime > 5.0f){
            fadingDeltaTime += Time.deltaTime;
            if (fadingDeltaTime > 0.5f){
                curAngleY -= 5.0f;
                if (curAngleY <= 0.0f){
                    curAngleY = 0.0f;
                    SetState(CURRENT_STATE.IDLE);
                    Debug.Log("idle");
                }
                fadingDeltaTime = 0.0f;
                angleVisualizer.Update(curAngleY);
            }
        }
        else{
            fadeWaitTime += Time.deltaTime;
        }
    }

    public override void UpdateComplete()
    {
		// This runs from both Update and OnTriggerStay. CooldownWithText sets COOLDOWN before its
		// first yield, so both callers stop calling it at once.
		StartCoroutine(CooldownWithText());
	}
     public override void UpdateProgressAudio(float newAngle){
                    timeSinceLastProgressSound += Time.deltaTime;
                    // While the angle progresses, the meter sound plays at most once per 0.1
                    // seconds of accumulated frame time.
                    if(newAngle > 0.0f && timeSinceLastProgressSound > 0.1f){
                        timeSinceLastProgressSound = 0.0f;
						AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_XP_METER);
                    }
    }
   
	void OnCollisionEnter(Collision collision){
		// Only a car hitting faster than 7 clears progress, and the state is left unchanged.
		if(collision.relativeVelocity.magnitude > 7.0f && collision.gameObject.CompareTag("Car")){
			Reset();
			AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_CLIPPINGPOINT);
		}
	}

	void Reset(){
		curAngleY = 0f;
		timeSinceLastProgressSound = 0f;
	}
		
	void OnTriggerEnter (Collider other) {
        if (currentState != GymkhanaObstacle.CURRENT_STATE.COOLDOWN)
        {
            if (other.CompareTag("Car") && other.name != "ColliderWall")
            {
                // Entering sets ACTIVE without clearing the angle, so a spin resumes from whatever
                // fading left.
                currentState = GymkhanaObstacle.CURRENT_STATE.ACTIVE;
			}
        }
	}
		
	void OnTriggerStay (Collider other) {
        if (other.CompareTag("Car") && other.name != "ColliderWall"){
            switch (currentState)
            {
                case GymkhanaObstacle.CURRENT_STATE.ACTIVE:
                    {
                        if (other.CompareTag("Car") && other.name != "ColliderWall")
                        {
                            UpdateActive(other);
                        }
                        break;
                    }
                        
                case GymkhanaObstacle.CURRENT_STATE.COMPLETE:
                    {
                        UpdateComplete();
                        break;
                    }
                    
            }
        }
	}
	
	private float ComputeRotation (Collider other) {
		Vector3 newFwd = other.transform.forward;
		// Vector3.Angle is unsigned, so turning either way counts toward the spin.
		float newAngle = Mathf.Abs(Vector3.Angle(newFwd, lastFwd));
		newAngle = Mathf.Clamp(newAngle, 1.0f, 2.0f);
		
		return newAngle;
	}
	
	private bool hasCompletedOneSpin (float curAngleY) {
		if(curAngleY >= ONE_SPIN) {
            OnDonutCompleted();
	    
	    	AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BELL_LOW);
	    
	    
	    	return true;
		}
		return false;
	}
	
    void OnTriggerExit (Collider other) {
        if (other.CompareTag("Car") && other.name != "ColliderWall" 
       		&& currentState != GymkhanaObstacle.CURRENT_STATE.COOLDOWN)
        {
			// An exit during COOLDOWN is ignored, which leaves the state to the cooldown
			// coroutine.
			SetState(GymkhanaObstacle.CURRENT_STATE.FADING);
			fadeWaitTime = 0.0f;
			timeSinceLastProgressSound = 0f;
		}
    }
}
