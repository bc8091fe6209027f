/*
 * Acts as a trigger zone: when a collider tagged Car enters, it takes the player's speed along x,
 * awards tiered points, shows the bonus and plays a bell.
 */
using UnityEngine;

public class SpeedTrap : MonoBehaviour
{
	private int recordedSpeed;

	// Use this for initialization
	void Start () {
		recordedSpeed = 0;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Car"))
		{
			// Only the x component is used, made positive and truncated, so -12.7 becomes 12.
			recordedSpeed = (int) Mathf.Abs(GameEntryPoint.levelManager.playerManager.playerRigidBody.velocity.x);
			GameEntryPoint.levelManager.pointsManager.AddPoints(GetPointsForSpeed(recordedSpeed));
			BonusDisplay.AddBonus(GetPointsForSpeed(recordedSpeed), 0f);
            AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BELL_HI);
		}
	}

	/// <summary>
	/// Tiers: under 5 gives 5, 5 to 14 gives 15, 15 to 29 gives 25, 30 and up gives 50; so 12 gives
	/// 15.
	/// </summary>
	int GetPointsForSpeed(int recordedSpeed)
	{
		if(recordedSpeed < 5)
			return 5;
		else if(recordedSpeed < 15)
			return 15;
		else if(recordedSpeed < 30)
			return 25;
		else return 50;
	}
}
