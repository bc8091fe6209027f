/*
 * A one-shot trigger for a car collider other than ColliderWall. On first contact it awards
 * points, disables its own collider, records a stat outside replay playback, notifies challenges
 * and vibrates harder above speed 15.
 */
using UnityEngine;

public class BonusBlock : MonoBehaviour {
	
	private bool isActive;
	private const int POINTS = 100;
	
	// Use this for initialization
	void Start () {
		isActive = true;
	}

	void OnTriggerEnter (Collider other) {
		if (other.CompareTag("Car") && other.name != "ColliderWall" && isActive) {
			if(GameEntryPoint.levelManager!=null){
				// The display shows POINTS times the multiplier, while AddPoints receives the bare
				// 100; with multiplier 3 the display shows 300.
				BonusDisplay.AddBonus(POINTS * GameEntryPoint.levelManager.pointsManager.GetMultiplier(), 0.0f);
                GameEntryPoint.levelManager.pointsManager.AddPoints(POINTS);
			}
			
			isActive = false;
			this.GetComponent<Collider>().enabled = false;

			if (ReplayManager.Instance().CurrentState != ReplayManager.ReplayState.Playback) {
                Platform.Get().IncrementStat(GameStatNames.BlocksSmashedCount, 1);
			}

			EventChallengeManager.Instance().NotifyBonusBlock();
			
	        
	        if(other.attachedRigidbody.velocity.magnitude < 15.0f){
	        	VibrationSingleton.instance.VibrateRightMotor(0.3f, 0.5f);
	        }else{
	        	VibrationSingleton.instance.VibrateRightMotor(0.6f, 0.2f);
	        }
		}
	}
}
