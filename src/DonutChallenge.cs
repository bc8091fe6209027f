/*
 * Tracks how far a car rotates while sliding inside this trigger and pays 100 points once the
 * total reaches a full 360 degrees. The state moves from IDLE to ACTIVE on entry. While ACTIVE,
 * OnTriggerStay feeds heading changes into curAngleY, which the text display and the angle
 * visualizer show. Leaving the trigger switches to FADING, which waits 5 seconds and then drains
 * the angle. Finishing a spin switches to COMPLETE, which returns to IDLE after 3 seconds, and a
 * hard collision clears the progress.
 */
using UnityEngine;
using System.Collections;

public class DonutChallenge : MonoBehaviour {

    #region private members
    public enum CURRENT_STATE { IDLE, ACTIVE, FADING, COMPLETE};
    public CURRENT_STATE currentState;

    /// <summary>
    /// fadeWaitTime counts the 5 second grace period after the car leaves; fadingDeltaTime times
    /// the roughly half-second steps of the drain that follows.
    /// </summary>
    public float fadeWaitTime;
    public float fadingDeltaTime;
    public float timeSinceLastProgressSound;
    private const float ONE_SPIN = 360.0f;
    /// <summary>
    /// Car heading at the last counted rotation step; the next step is measured against it.
    /// </summary>
    private Vector3 lastFwd;
    private float curAngleY;
    /// <summary>
    /// Set while the COMPLETE-to-IDLE coroutine runs, so repeated UpdateComplete calls start only
    /// one.
    /// </summary>
    private bool waiting;
    #endregion

    #region public members
    public TextMesh textDisplay;
    public GameObject TargetGameObject;
    public GameObject CurrentAngleGameObject;
    AngleVisualizer angleVisualizer;
    #endregion

    #region constants
    private const int POINTS = 100;
    #endregion
	
    void Start () {
        SetState(CURRENT_STATE.IDLE);
        fadingDeltaTime = 0;
        fadeWaitTime = 0;
        angleVisualizer = new AngleVisualizer(TargetGameObject, CurrentAngleGameObject, ONE_SPIN);
        timeSinceLastProgressSound = 0;
    }
	
	void Update () {

        // ACTIVE progress is driven from OnTriggerStay; FADING drains it here.
        switch (currentState)
        {
            case CURRENT_STATE.IDLE:
                UpdateIdle();
                break;
            case CURRENT_STATE.ACTIVE:
                break;
            case CURRENT_STATE.FADING:
                UpdateFading();
                break;
            case CURRENT_STATE.COMPLETE:
                UpdateComplete();
                break;
            default:
                break;
        }
	}

    public void SetState(CURRENT_STATE newState)
    {
        currentState = newState;
    }
    #region State Update Functions
    
    public void UpdateIdle()
    {
        
    }
    
    public void UpdateActive(Collider other)
    {
        // Rotation only counts while the car slides sideways faster than 16 in its local frame.
        Vector3 localVelocity = GameEntryPoint.levelManager.playerManager.PlayerObject.transform.InverseTransformDirection(GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponent<Rigidbody>().velocity);
        float sidewaysSpeed = Mathf.Abs(localVelocity.x);

        if (sidewaysSpeed > 16)
        {
            // ComputeRotation returns an unsigned angle, so turning either way adds to the total.
            float newAngle = ComputeRotation(other);
            curAngleY += newAngle;

            //check if we should play a progress sound
            UpdateProgressAudio(newAngle);

            // When hasCompletedOneSpin returns true it has already awarded the points and played
            // the sound.
            if (hasCompletedOneSpin(curAngleY))
            {
                curAngleY = 0;
                SetState(DonutChallenge.CURRENT_STATE.COMPLETE);
                if (curAngleY < 0)
                {
                    Debug.Log("error: curAngleY < 0.0f");
                }
            }
        }
        else
        {
            // A turn made too slowly is not counted later.
            lastFwd = other.transform.forward;
        }

        angleVisualizer.Update(curAngleY);
        // The cast truncates, so 359.7 degrees shows as 359°.
        textDisplay.text = (string.Empty + (int)(curAngleY)) + "°";
    }

    public void UpdateFading()
    {
        // For example, a car that leaves at 180 degrees sees the display hold for 5 seconds. It
        // then drops 5 degrees per step, reaching zero and IDLE after 36 steps, about 18 seconds.
        if (fadeWaitTime > 5f)
        {
            fadingDeltaTime += Time.deltaTime;
            if (fadingDeltaTime > 0.5f)
            {
                curAngleY -= 5;
                if (curAngleY <= 0)
                {
                    curAngleY = 0;
                    SetState(CURRENT_STATE.IDLE);
                    Debug.Log("idle");
                }
                fadingDeltaTime =  0;
                angleVisualizer.Update(curAngleY);
                textDisplay.text = (string.Empty + (int)curAngleY) + "°";
            }
        }
        else
        {
            fadeWaitTime += Time.deltaTime;
        }
    }

    public void UpdateComplete()
    {
        // Called every frame while COMPLETE, so only the first call starts the wait.
        if (!waiting)
        {
            StartCoroutine(Wait(3.0f));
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

    #endregion

    /// <summary>
    /// Updates the progress audio timer based on the new angle.  Resets it if the angle is positive and 0.1f seconds have passed since the last progress audio
    /// </summary>
    public void UpdateProgressAudio(float newAngle)
    {
        timeSinceLastProgressSound += Time.deltaTime;
        // The timer resets only when the car turned this step and more than 0.1 seconds have built
        // up since the last reset.
        if (newAngle > 0.0f && timeSinceLastProgressSound > 0.1f)
        {
            timeSinceLastProgressSound = 0;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // A relative impact speed above 7 clears the accumulated rotation but leaves the state
        // unchanged.
        if (collision.relativeVelocity.magnitude > 7.0f)
        {
            Reset();
            Debug.Log("Donut Collision " + collision.relativeVelocity.magnitude);
        }
    }

    private void Reset()
    {
        curAngleY = 0;
        timeSinceLastProgressSound = 0;
    }

    #region Triggers
    public void OnTriggerEnter(Collider other)
    {
        // Any collider entering, not only the car, sets ACTIVE and resets the reference heading.
        lastFwd = other.transform.forward;
        currentState = CURRENT_STATE.ACTIVE;
    }

    void OnTriggerStay(Collider other)
    {
        switch (currentState)
        {
            case CURRENT_STATE.ACTIVE:
                {
                    if (other.CompareTag("Car"))
                    {
                        UpdateActive(other);
                    }
                    break;
                }
            case CURRENT_STATE.COMPLETE:
                {
                    UpdateComplete();
                    break;
                }
            default:
                break;
        }
    }
    
    /// <summary>
    /// The timers restart here so the grace period counts from the moment the car exits.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Car"))
        {
            SetState(CURRENT_STATE.FADING);
            fadeWaitTime = 0;
            timeSinceLastProgressSound = 0;
        }
        else
        {
            Debug.Log("Non-Car object OnTriggerExit");
        }
    }
    #endregion

    /// <summary>
    /// Vector3.Angle returns 0 to 180 degrees, and lastFwd only advances when the change exceeds
    /// 0.001 degrees.
    /// </summary>
    float ComputeRotation(Collider other)
    {
        Vector3 currentForward = other.transform.forward;
        float angle = Vector3.Angle(currentForward, lastFwd);

        if (angle > 0.001)
        {
            angle = Mathf.Abs(angle);
            lastFwd = currentForward;
        }

        return angle;
    }

    private bool hasCompletedOneSpin(float curAngleY)
    {
        if (curAngleY >= ONE_SPIN)
        {
            Debug.Log("One spin completed");

            BonusDisplay.AddBonus(POINTS);
            GameEntryPoint.levelManager.pointsManager.AddPoints(POINTS);
            AudioSingleton.instance.PlaySoundEffect(AUDIO_CLIP_ID.COLLECT_BOX);
            return true;
        }
        return false;
    }
}
