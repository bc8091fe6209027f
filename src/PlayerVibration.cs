/*
 * Each frame reads the player's rigidbody velocity in local space and sets the right rumble motor
 * to 0.1 when sideways (local x) speed exceeds 4. The player manager comes from WorldManager, else
 * the level manager, else LoadingManager.
 */
using UnityEngine;

public class PlayerVibration : MonoBehaviour {

	GameObject player;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 localVelocity = Vector3.zero;
		if (WorldManager.playerManager != null)
		{
			localVelocity = WorldManager.playerManager.PlayerObject.transform.InverseTransformDirection(WorldManager.playerManager.PlayerObject.GetComponent<Rigidbody>().velocity);

		}
		else if(GameEntryPoint.levelManager != null)
		{
			localVelocity = GameEntryPoint.levelManager.playerManager.PlayerObject.transform.InverseTransformDirection(GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponent<Rigidbody>().velocity);
		}
		else if(LoadingManager.playerManager != null)
		{
			localVelocity = LoadingManager.playerManager.PlayerObject.transform.InverseTransformDirection(LoadingManager.playerManager.PlayerObject.GetComponent<Rigidbody>().velocity);
		}
		else
		{
			// With no manager found the velocity stays zero, so no rumble is set.
			Debug.Log("player is null");
		}

		if(Mathf.Abs(localVelocity.x) > 4.0f)
		{
			VibrationSingleton.instance.SetRightMotorStrength(0.1f);
		}
	}
}
