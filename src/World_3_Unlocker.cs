/*
 * Gives the base unlocker World3's key and name; base Start unlocks it once world 2's challenges
 * (index 1) are complete.
 */
using UnityEngine;

public class World_3_Unlocker : WorldUnlocker {
	
	public override void Start() 
	{
		UNLOCK_WORLD_CONSTANT = PlayerPrefsConstants.WORLD_3_IS_UNLOCKED;
		WORLD_STRING = "World3";
		
		base.Start ();
	}
}
