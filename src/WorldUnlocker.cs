using UnityEngine;

/// <summary>
/// Subclasses must set the key fields before calling base.Start().
/// </summary>
public abstract class WorldUnlocker : MonoBehaviour {
	[HideInInspector] public string UNLOCK_WORLD_CONSTANT;
	[HideInInspector] public string HAS_ANIMATION_PLAYED_CONSTANT;
	[HideInInspector] public string WORLD_STRING;
	
	public static int UNLOCKED = 1;
	public static int LOCKED = 0;
	
	
	public static int HAS_PLAYED = 1;
	public static int NOT_PLAYED = 0;

	private Animator animator;
	GameObject Collider;

    public virtual void Start() {
        animator = transform.GetComponentInChildren<Animator>();
	 	// The world stays locked only when both keys read zero; either flag set jumps to the end.
	 	if(SaveGame.GetInt(UNLOCK_WORLD_CONSTANT, LOCKED) == LOCKED && SaveGame.GetInt (HAS_ANIMATION_PLAYED_CONSTANT, NOT_PLAYED) == NOT_PLAYED) 
        {
	 		print ("world "+ UNLOCK_WORLD_CONSTANT +" is LOCKED");
	 		// World N+1 opens once every event challenge of world N is done (0-based index N - 1).
	 		int world = int.Parse(WORLD_STRING.Substring("World".Length));
	 		if (world > 1 && EventChallengeProgress.isAllEventChallengesComplete(world - 2)) {
	 			Unlock();
	 		}
         }
	 	else 
        {
	 		print ("world "+ UNLOCK_WORLD_CONSTANT +" is UNLOCKED");
	 		SkipToEndOfAnimation();
	 	}
	 }     
	public void PlayAnimation() {
		animator.SetTrigger("Go");
		// The blocking collider is turned off at once, while the bridge is still animating.
		Collider = transform.Find("Collider").gameObject;
		Collider.SetActive(false);
	}
	
	/// <summary>
	/// Saves the world as unlocked, then plays the bridge cinematic where this object has one, or
	/// lowers the bridge at once.
	/// </summary>
	private void Unlock() {
		SaveGame.SetInt(UNLOCK_WORLD_CONSTANT, UNLOCKED);
		if (HAS_ANIMATION_PLAYED_CONSTANT != null) {
			SaveGame.SetInt(HAS_ANIMATION_PLAYED_CONSTANT, HAS_PLAYED);
		}
		SaveGame.Save();
		WorldUnlockingAnimation cinematic = GetComponent<WorldUnlockingAnimation>();
		if (cinematic != null) {
			cinematic.Begin();
		} else {
			PlayAnimation();
		}
	}
	
	private void SkipToEndOfAnimation() {
		int stateHash = Animator.StringToHash("BridgeDown");
		// Normalized time 1 on layer 0 shows the final "BridgeDown" pose without replaying it.
		animator.Play(stateHash,0,1);
		Collider = transform.Find("Collider").gameObject;
		Collider.SetActive(false);
	}
}
