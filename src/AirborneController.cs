/*
 * Tracks whether the player's car has all wheels on the ground, muffles camera audio with a
 * high-pass filter while airborne, and adds airborne seconds to a stat through Platform.Get().
 * While in the air it also applies roll and pitch torque from the arrow keys or the first Rewired
 * player. Update keeps calling AssignPlayer until a player is found. After that it drives the
 * isAirborne flag, whose changes call OnAirborne and OnLanding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;

public class AirborneController : MonoBehaviour 
{
	private GameObject player;
	private CarDynamics playerCarDynamics;

	/// <summary>
	/// Torque sizes: roll turns about the local forward axis and pitch about the local right axis.
	/// </summary>
	private const float ROLL_VALUE = 1000.0f;
	private const float PITCH_VALUE = 2700.0f;	

	bool isAirborne;

	// for audio
	AudioHighPassFilter audioHighPassFilter;

	// Use this for initialization
	void Start ()
	{
		// With no player manager the filter is switched off and the component disables itself, so
		// Update never runs.
		if (WorldManager.playerManager == null) 
		{
			audioHighPassFilter = Camera.main.transform.GetComponent<AudioHighPassFilter>();
			audioHighPassFilter.enabled = false;
			this.enabled = false;
			return;
		}
		AssignPlayer();
		
		isAirborne = false;

		audioHighPassFilter = Camera.main.transform.GetComponent<AudioHighPassFilter>();
		audioHighPassFilter.cutoffFrequency = 1200.0f;
		audioHighPassFilter.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(player != null)
		{
			// The local y component is used below: air control runs only while not all wheels
			// touch and this value exceeds 1.3 in magnitude.
			Vector3 localVelocity = transform.GetComponent<Rigidbody>().transform.InverseTransformDirection(transform.GetComponent<Rigidbody>().velocity);
		
			// on ground
			if((playerCarDynamics.AllWheelsOnGround() == true) && isAirborne == false)
			{
				// Turning the filter off on every grounded frame also cancels a
				// BeginHighPassFilter coroutine that fired after a landing shorter than its 0.4 s
				// wait.
				audioHighPassFilter.enabled = false;
			}

			// just left the ground
			if((playerCarDynamics.AllWheelsOnGround() == false) && isAirborne == false)
			{
				isAirborne = true;
				OnAirborne();		
			}
			else if((playerCarDynamics.AllWheelsOnGround() == true) && isAirborne == true)
			{
				OnLanding();
				isAirborne = false;
			}
		
			if(isAirborne == true)
			{
				UpdateAirborne();
			}

			// air control
			if((playerCarDynamics.AllWheelsOnGround() == false) && (Mathf.Abs(localVelocity.y) > 1.3))
			{
				// Any held arrow key takes priority, and the gamepad axes are read only when none
				// is held.
				if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow))
				{
					if(Input.GetKey(KeyCode.LeftArrow))
					{
						transform.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.forward * ROLL_VALUE);
					}
					if(Input.GetKey(KeyCode.RightArrow))
					{
						transform.GetComponent<Rigidbody>().AddRelativeTorque(-Vector3.forward * ROLL_VALUE);
					}
					if(Input.GetKey(KeyCode.UpArrow))
					{
						transform.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.right * PITCH_VALUE);
					}
					if(Input.GetKey(KeyCode.DownArrow))
					{
						transform.GetComponent<Rigidbody>().AddRelativeTorque(-Vector3.right * PITCH_VALUE);
					}
				}
				else
				{
					var p = Rewired.ReInput.players.GetPlayer(0);

					float h = p.GetAxis("Horizontal") ; // steer
					float v = p.GetAxis("Vertical") ; // accel			
					
					// Axes inside ±0.1 are ignored. The minus sign makes the stick match the keys:
					// h = -0.5 gives +forward * 500, the same direction as LeftArrow, and h = 1
					// gives -forward * 1000, like RightArrow.
					if(h < -0.1f)
					{
						transform.GetComponent<Rigidbody>().AddRelativeTorque(-Vector3.forward * ROLL_VALUE * h);
					}
					else if(h > 0.1f)
					{
						transform.GetComponent<Rigidbody>().AddRelativeTorque(-Vector3.forward * ROLL_VALUE * h);
					}
					
					if(v < -0.1f)
					{
						transform.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.right * PITCH_VALUE * v);
					}
					else if(v > 0.1f)
					{
						transform.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.right * PITCH_VALUE * v);
					}
				}
			}
		}
		else
		{
			AssignPlayer();
		}
	}

	void OnAirborne()
	{
		StartCoroutine(BeginHighPassFilter());
	}

	void UpdateAirborne()
	{
		if (ReplayManager.Instance().CurrentState != ReplayManager.ReplayState.Playback)
		{
			// Adds this frame's seconds, so the stat sums airborne time, with replay playback
			// excluded.
			Platform.Get ().IncrementStat (GameStatNames.TimeAirborneInFreeRoam, Time.deltaTime);
		}
	}

	void OnLanding()
	{
		audioHighPassFilter.enabled = false;
	}

	IEnumerator BeginHighPassFilter()
	{
		yield return new WaitForSeconds(0.4f);
		audioHighPassFilter.enabled = true;
	}

	void AssignPlayer()
	{
		if (WorldManager.playerManager != null)
		{
			player = WorldManager.playerManager.PlayerObject;
			playerCarDynamics = player.GetComponent<CarDynamics>();
		}
	}
}
