/*
 * Slows game time while the player passes a SolidObject-tagged collider at high sideways speed,
 * then restores it, using coroutines that step Time.timeScale once per frame. Each handler stops
 * running coroutines before starting a new ramp. The static isInProximity flag is shared by every
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;

public class ProximitySensor : MonoBehaviour 
{
	public float minimumXVelocity = 40;
	public float minimumTimeScale = 0.13f;
	
	public static bool isInProximity;

	bool invalidProximityBonus;

	// Use this for initialization
	void Start ()
	{
		isInProximity = false;
		invalidProximityBonus = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("SolidObject"))
		{
			if(Mathf.Abs(GameEntryPoint.levelManager.playerManager.playerRigidBody.velocity.x) > minimumXVelocity)
			{
				isInProximity = true;
				invalidProximityBonus = false;
				StopAllCoroutines();
				StartCoroutine(SlowTimeScale());
			}
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(!invalidProximityBonus)
		{
			// With the default 40, this condition implies x speed under 40, so IncreaseTimeScale
			// snaps the scale back to 1 in its first step.
			if(Mathf.Abs(GameEntryPoint.levelManager.playerManager.playerRigidBody.velocity.x) < minimumXVelocity || GameEntryPoint.levelManager.playerManager.playerRigidBody.velocity.magnitude < 30.0f)
			{
				StopAllCoroutines();
				StartCoroutine(IncreaseTimeScale());
				invalidProximityBonus = true;
				Debug.Log("invalid proximity bonus");
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.CompareTag("SolidObject") && isInProximity && !invalidProximityBonus)
		{
			StopAllCoroutines();
			StartCoroutine(IncreaseTimeScale());
		}
	}

	IEnumerator SlowTimeScale()
	{
		// Steps through 1, 0.94, … down to about 0.16 over 15 frames, then leaves the scale there.
		for(float f = 1.0f; f >= minimumTimeScale; f-= 0.06f)
		{
			Time.timeScale = f;
			yield return null;
		}
		yield return null;
	}
	
	IEnumerator IncreaseTimeScale()
	{
		// Starts from minimumTimeScale whatever the current scale is, and takes 44 steps of 0.02
		// before the final assignment of 1.
		for(float f = minimumTimeScale; f<= 1.0f; f+=0.02f)
		{
			Time.timeScale = f;
			
			if(f == 1.0f)
			{
				isInProximity = false;
			}

			if(Mathf.Abs(GameEntryPoint.levelManager.playerManager.playerRigidBody.velocity.x) < minimumXVelocity)
			{
				Time.timeScale = 1.0f;
				isInProximity = false;		
				yield break;			
			}
			yield return null;
		}
		Time.timeScale = 1.0f;
		isInProximity = false;
	}
} 
