/*
 * Shakes the object it is attached to for a set time, or slides it left and snaps it back, always
 * measured from the position captured in Start. Shake is ignored while a shake is running. Cancel
 * and MoveOut do nothing during a slide, and MoveOut ends any shake before it starts the slide.
 */
using UnityEngine;

public class ShakeText : MonoBehaviour {

    private float currentLerpTime;
    private float currentSpeed;

    private float MAX_SPEED = 40;
    private float MAX_AMOUNT = 1000;
	
    private float timeToShakeFor;
    private float timeLeft;

    private Vector3 originalTransform;

    private bool isShaking = false;
    private bool isMovingLeft = false;

	void Start () {
        originalTransform = transform.position;
        Reset();
	}

    private void Reset()
    {
        currentSpeed = timeToShakeFor = timeLeft = currentLerpTime = 0f;
        transform.position = originalTransform;
        isShaking = isMovingLeft = false;
    }

    public void Shake(float time)
    {
        if (!isShaking)
        {
            isShaking = true;
            timeToShakeFor = timeLeft = time;
        }
    }

    public void Cancel()
    {
        if (!isMovingLeft)
        {
            Reset();
        }
    }

    public void MoveOut()
    {
        if (!isMovingLeft)
        {
            Reset();
            isMovingLeft = true;
        }
    }
	
	void Update () {
        if (isShaking) // Moving back/forth
        {
            currentLerpTime += Time.deltaTime;
            float perc = currentLerpTime / (timeToShakeFor);
            // Squaring the elapsed fraction makes the amplitude grow slowly and then faster,
            // reaching 5 units once the full time has passed.
            perc *= perc;
            currentSpeed = Mathf.Lerp(0f, 5, perc);
            transform.position = new Vector3(originalTransform.x + currentSpeed * Mathf.Sin(Time.time * MAX_SPEED), originalTransform.y + currentSpeed * Mathf.Sin(Time.time * MAX_AMOUNT), 0);
            timeLeft -= Time.deltaTime;
            if (timeLeft < 0)
            {
                isShaking = false;
            }

        } else if (isMovingLeft) {
            // Moving Left
            transform.position = new Vector3(transform.position.x - Time.deltaTime*222f, transform.position.y, transform.position.z);
	        // At 222 units per second the object passes 220 left of its origin after about a
	        // second, and Reset then snaps it back.
	        if (transform.position.x < originalTransform.x -220) {
                Reset();
            }
	    }
	}
}
