/*
 * Gives the base unlocker World4's key and name; base Start unlocks it once world 3's challenges
 * (index 2) are complete.
 */
using UnityEngine;

public class World_4_Unlocker : WorldUnlocker {
	
	public override void Start() 
	{
		UNLOCK_WORLD_CONSTANT = PlayerPrefsConstants.WORLD_4_IS_UNLOCKED;
		WORLD_STRING = "World4";
		
		base.Start ();
	}
}
