/*
 * Scores a bell struck by a car: a collision with a "Car"-tagged collider at relative speed over 1
 * plays a bell sound chosen by songIndex, adds 10 points to both the bonus display and the points
 * manager, and vibrates the controller. Update then counts down a 2-second lockout, so repeat hits
 * inside it score nothing.
 */
using UnityEngine;

public class BellChallenge : MonoBehaviour {

	private float timeSinceLastHit;
	
	private const float TIME_BETWEEN_HITS = 2.0f;
	
	private bool justHit;
	
	private const int POINTS = 10;
	
	public int songIndex = 1;
	
	// Use this for initialization
	void Start () {
		timeSinceLastHit = 0.0f;
		justHit = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (justHit) {
			timeSinceLastHit += Time.deltaTime;
			
			if (timeSinceLastHit > TIME_BETWEEN_HITS) {
				justHit = false;
				timeSinceLastHit = 0.0f;
			}
		}
	}
	
	void OnCollisionEnter(Collision collision){
		if (collision.collider.CompareTag("Car")) {
			if (collision.relativeVelocity.magnitude > 1.0f && !justHit) {
				PlaySound();
				
				justHit = true;
				BonusDisplay.AddBonus(POINTS, 0.0f);
				GameEntryPoint.levelManager.pointsManager.AddPoints(POINTS);
				
				if(collision.collider.attachedRigidbody.velocity.magnitude < 15.0f){
					VibrationSingleton.instance.VibrateRightMotor(0.3f, 0.5f);
				} else {
					VibrationSingleton.instance.VibrateRightMotor(0.6f, 0.2f);
				}
			}
		}
	}
	
	/// <summary>
	/// A songIndex outside 1 to 3 plays no sound, though the hit still scores.
	/// </summary>
	void PlaySound(){
		if(songIndex == 1){
			AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BELL_LOW);
		}else if(songIndex == 2){
			AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BELL_MED);
		}else if(songIndex == 3){
			AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BELL_HI);
		}
	}
}
