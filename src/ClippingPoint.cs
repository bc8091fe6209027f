/*
 * Scores a sideways slide through a trigger zone. While a car stays inside, the player's local
 * sideways speed and its nearness to the zone are turned into a bonus, and the best value is kept.
 * On exit that best value is rounded down to hundreds, handed to the subclass, answered with a
 * bell sized by the bonus and followed by a cooldown. InvalidBonus voids the pass until the next
 * Reset, and every exit calls Reset.
 */
using UnityEngine;

public abstract class ClippingPoint : GymkhanaObstacle {

	private GameObject player;

	private int currentBonus;
	private int bestBonus;
	private bool validBonus;
	
	private const float MAX_DIST = 8.0f;
	
	// Use this for initialization
	public override void Start () {
        base.Start();
        Reset();
	}
	
	void Reset() {
		currentBonus = bestBonus = 0;
		validBonus = true;
	}
	
	// Update is called once per frame
	public override void Update () {
        base.Update();
	}
	public override void UpdateIdle(){
	}
    public override void UpdateActive(Collider other){
    }
    public override void UpdateComplete(){
    }
	public override void UpdateFading(){
	}
	void OnTriggerEnter(Collider other) {
    }

	void OnTriggerStay(Collider other) {
        if (validBonus && currentState != GymkhanaObstacle.CURRENT_STATE.COOLDOWN){
			Vector3 localVelocity = Vector3.zero;
			if ( player == null && GameEntryPoint.levelManager != null)
			{
			    player = GameEntryPoint.levelManager.playerManager.PlayerObject;
			}
			if (other.CompareTag("Car") && other.name != "ColliderWall") {
				
				if(GameEntryPoint.levelManager!=null){
					// Velocity is taken in the player's own frame, so x is the sideways slide and
					// z is the forward speed.
					localVelocity = GameEntryPoint.levelManager.playerManager.PlayerObject.transform.InverseTransformDirection(
						GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponent<Rigidbody>().velocity);
				}
				
				float horiDist = Mathf.Abs(localVelocity.x);
				float forwDist = Mathf.Abs(localVelocity.z);
				
				float playerDist = Vector3.Distance(transform.position, player.transform.position);
				// Nearer is worth more: distance 0 gives 8, distance 5 gives 3, and any distance
				// from 6 to 10 clamps to 2.
				playerDist =  Mathf.Clamp( (Mathf.Abs(MAX_DIST - playerDist)) , 2.0f, MAX_DIST);
				
				if(horiDist > 4.5f && forwDist > 2.0f) {
					// Example: sideways 6, forward 3 and distance 5 give 6 * 3 * 10 = 180.
					currentBonus = (int)(horiDist * (playerDist) * 10.0f );
				} else {
					currentBonus = 0;
				}
			
				if(currentBonus > bestBonus) {
					bestBonus = currentBonus;
				}
			}
        }
	}
	
	void OnTriggerExit (Collider other) {
        if (validBonus && other.CompareTag("Car") && other.name != "ColliderWall" 
        	&& currentState != GymkhanaObstacle.CURRENT_STATE.COOLDOWN && bestBonus > 0) {
            if (IsPlayerTravellingInCorrectDirection()){

                // Integer division truncates to whole hundreds, so 180 becomes 100 and 99 becomes
                // 0, which skips the award.
                bestBonus = (bestBonus / 100);
                bestBonus *= 100;
                if (bestBonus > 0) {
                    //write points
                    OnClippingPointCompleted(bestBonus);
                    
                    if (bestBonus > 600){
						AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BELL_HI);
							
					} else if (bestBonus > 350){
						AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BELL_MED);
					} else {
						AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BELL_LOW);
					}
					if(GameEntryPoint.levelManager!=null){
                        BonusDisplay.AddBonus(Mathf.Abs(bestBonus * GameEntryPoint.levelManager.pointsManager.GetMultiplier()), 0.0f);
					}else{
						BonusDisplay.AddBonus(Mathf.Abs(bestBonus), 0.0f);
					}
                }
            }
           	
           	// The cooldown starts even when the direction check fails, because bestBonus was above
           	// zero.
           	StartCoroutine(CooldownWithoutText());
            Reset();
        } else {
            Reset();
		}
	}
	
	public void InvalidBonus(){
		if (Debug.isDebugBuild) {
			Debug.Log("HIT CLIPPING OBJECT!");
		}
		validBonus = false;
	}

    public abstract bool IsPlayerTravellingInCorrectDirection();
    public abstract void OnClippingPointCompleted(int bestBonus);
}
