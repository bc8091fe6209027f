/*
 * Reacts to the car's collisions with spark particles, controller rumble, sound effects and crash
 * reports to the level's points manager, chosen by the other object's tag and the impact speed.
 * Awake creates one ScrapeSparks particle system as a child. OnCollisionEnter and OnCollisionStay
 * both move that system to the first contact point before emitting. OnCollisionStay acts only on
 * every fourth call, counted by skipFrames.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour {

	ParticleSystem sparkParticleSystem;
	
	int skipFrames;

	const int NUM_FRAMES_TO_SKIP = 4;

	/// <summary>
	/// Impact speed that maps to full rumble strength in OnCollisionEnter.
	/// </summary>
	float MAX_MAGNITUDE = 50.0f; 	
	
	// Use this for initialization
	void Awake () 
	{
		LoadScrapeSparks();
		skipFrames = 0;
	}
	
	void LoadScrapeSparks()
	{
		GameObject go = Instantiate(Resources.Load("Prefabs/CarEffects/ScrapeSparks", typeof(GameObject))) as GameObject;
		go.transform.parent = this.transform;
		go.transform.position = this.transform.position;
		sparkParticleSystem = go.GetComponent<ParticleSystem>();
	}
	
	void LoadAmbientDust()
	{
		GameObject go = Instantiate(Resources.Load("Prefabs/CarEffects/AmbientDust", typeof(GameObject))) as GameObject;
		go.transform.parent = this.transform;
		go.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 25.0f, this.transform.position.z);
	}
	
	void OnCollisionEnter(Collision other)
	{
		// Handles anything other than bonus blocks, clipping points and trackside tires; the else
		// branches handle those tags.
		if(!other.gameObject.CompareTag("BonusBlock")  && !other.gameObject.CompareTag("ClippingPoint") && !other.gameObject.CompareTag("TracksideTire"))// excludes bonus blocks and collider
		{
			if(other.relativeVelocity.magnitude > 1.0f)
			{
				// t scales rumble with impact speed. At 25, t = 0.5, ten sparks are emitted and
				// both motors get (0.5, 0.8). Below 10 no sparks are emitted, but rumble still
				// runs.
				float t = Mathf.Clamp(other.relativeVelocity.magnitude / MAX_MAGNITUDE, 0.0f, 1.0f); 
				ContactPoint sparkContact = other.contacts[0];
				Vector3 sparkContactPoint = sparkContact.point;
				
				this.sparkParticleSystem.gameObject.transform.position = sparkContactPoint;
				if (other.relativeVelocity.magnitude > 20.0f)
				sparkParticleSystem.Emit(10);
				else if(other.relativeVelocity.magnitude > 10.0f)
				sparkParticleSystem.Emit(5);
				
				float right = t * 1.6f;
				
				VibrationSingleton.instance.VibrateLeftMotor(t, right);
				VibrationSingleton.instance.VibrateRightMotor(t, right);
			}
			if(other.relativeVelocity.magnitude > 17.0f && !other.gameObject.CompareTag("BonusBlock") )
			{
				// This if has no braces and governs the whole loop below. Crash is called once per
				// matching contact point, so one impact can report several crashes.
				if(GameEntryPoint.levelManager != null && other.collider.gameObject.layer != LayerMask.NameToLayer("IgnoreCollisions"))
				for(int i = 0; i < other.contacts.Length; i++){	
					
					if(other.contacts[i].thisCollider.gameObject.name == "Collider" && other.collider.tag != "EventGround"){
						GameEntryPoint.levelManager.pointsManager.Crash();
					}
					
					else if(other.contacts[i].thisCollider.gameObject.name == "ColliderWall"){
						
						// ColliderWall hits count only when the x component of relative velocity
						// exceeds 24.
						if(Mathf.Abs(other.relativeVelocity.x) > 24.0f)
						{
							GameEntryPoint.levelManager.pointsManager.Crash();
						}
					}
				}
			}
		}
		else if(other.relativeVelocity.magnitude > 10.0f && other.gameObject.CompareTag("TracksideTire"))
		{
			AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_CLIPPINGPOINT);
		}
		else if(!other.gameObject.CompareTag("ClippingPoint"))
		{
			// Reached by bonus blocks at any speed and by trackside tires at 10 or less.
			AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BOOM);
			if(other.rigidbody.velocity.magnitude < 15.0f)
			{
				VibrationSingleton.instance.VibrateRightMotor(0.3f, .5f);
			}
			else
			{
				VibrationSingleton.instance.VibrateRightMotor(.6f, .2f);
			}
		}
	}
	
	void OnCollisionStay(Collision collInfo)
	{
		skipFrames ++;
		// skipFrames rises on every call, including calls rejected by the layer test, and is reset
		// only when sparks are considered.
		if(skipFrames >= NUM_FRAMES_TO_SKIP && collInfo.collider.gameObject.layer != LayerMask.NameToLayer("IgnoreCollisions") && collInfo.collider.gameObject.layer != LayerMask.NameToLayer("ClippingPoint"))
		{
			skipFrames = 0;
			Vector3 localVelocity = Vector3.zero;
			if (WorldManager.playerManager != null)
			{
				localVelocity = WorldManager.playerManager.playerRigidBody.transform.InverseTransformDirection(WorldManager.playerManager.playerRigidBody.velocity);
			}
			else if(GameEntryPoint.levelManager != null)
			{
				localVelocity = GameEntryPoint.levelManager.playerManager.playerRigidBody.transform.InverseTransformDirection(GameEntryPoint.levelManager.playerManager.playerRigidBody.velocity);	
			}
			// Emits one spark per qualifying call while the player's forward (local z) speed is
			// over 5.
			if(Mathf.Abs(localVelocity.z) > 5.0f)
			{
				ContactPoint sparkContact = collInfo.contacts[0];
				Vector3 sparkContactPoint = sparkContact.point;
				
				this.sparkParticleSystem.gameObject.transform.position = sparkContactPoint;
				sparkParticleSystem.Emit(1);
			}
		}
	}
	
}
