/*
 * Gives the base unlocker World5's key and name; base Start unlocks it once world 4's challenges
 * (index 3) are complete.
 */
using UnityEngine;

public class World_5_Unlocker : WorldUnlocker {
	
	public override void Start() 
	{
		UNLOCK_WORLD_CONSTANT = PlayerPrefsConstants.WORLD_5_IS_UNLOCKED;
		WORLD_STRING = "World5";
		
		base.Start ();
	}
}
