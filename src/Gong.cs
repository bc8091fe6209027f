/*
 * Rings the bell chosen by songIndex and adds 10 points when a car hits faster than 4. It then
 * ignores hits until more than 2 seconds have passed.
 */
using UnityEngine;

public class Gong : MonoBehaviour {
	public int songIndex = 1;
	
	private float timeSinceLastHit;
	private const float TIME_BETWEEN_HITS = 2.0f;
	private bool justHit;
	private const int POINTS = 10;
	
	// Use this for initialization
	void Start () {
		timeSinceLastHit = 0.0f;
		justHit = false;
	}
	
	// Update is called once per frame
	void Update () {
		// The timer runs only after a hit and resets together with justHit, so each hit opens a
		// fresh 2 second window.
		if (justHit) {
			timeSinceLastHit += Time.deltaTime;
			if(timeSinceLastHit > TIME_BETWEEN_HITS) {
				justHit = false;
				timeSinceLastHit = 0.0f;
			}
		}
	}
	
	
	void OnCollisionEnter(Collision collision) {
		if (collision.collider.CompareTag("Car")) {
			if(collision.relativeVelocity.magnitude > 4.0f && justHit == false) {
				PlaySound();
				justHit = true;
				BonusDisplay.AddBonus(POINTS, 0);
                // Points go straight onto totalPoints instead of through AddPoints, and the
                // display shows the unscaled 10.
                GameEntryPoint.levelManager.pointsManager.totalPoints = GameEntryPoint.levelManager.pointsManager.totalPoints + POINTS;
			}
		}
	}		
	
	void PlaySound() {
		if(songIndex == 1) {
			AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BELL_LOW);
			
		}else if(songIndex == 2) { 
			AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BELL_MED);
			
		}else if(songIndex == 3) {
			AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BELL_HI);
		}
	}

}
