/*
 * Opens the Driftkhana area once the tutorial is saved as completed: Start then fires the child
 * Animator's Go trigger and disables the child named Collider; otherwise nothing changes.
 */
using UnityEngine;

public class DriftkhanaUnlocker : MonoBehaviour {
	private Animator animator;
	GameObject colliderObject;
    private const int LOCKED = 0;
    private const int UNLOCKED = 1;
	 
    void Start() {
        animator = transform.GetComponentInChildren<Animator>();
	 	if(SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_COMPLETED_DRIFTKHANA_TUTORIAL, LOCKED) == LOCKED) 
        {
         }
	 	else 
        {
	 		PlayAnimation();
	 		colliderObject = transform.Find("Collider").gameObject;
			colliderObject.SetActive(false);
	 	}
	 }     
	public void PlayAnimation() {
		animator.SetTrigger("Go");
	}
}
