/*
 * Gives the base unlocker World6's key and name; base Start unlocks it once world 5's challenges
 * (index 4) are complete.
 */
using UnityEngine;

public class World_6_Unlocker : WorldUnlocker {
	
	public override void Start() 
	{
		UNLOCK_WORLD_CONSTANT = PlayerPrefsConstants.WORLD_6_IS_UNLOCKED;
		WORLD_STRING = "World6";
		
		base.Start ();
	}
}
